/// <summary>
/// Ground that keeps the player's speed multiplier; hit sideways it is not a wall.
/// </summary>
public class SlidePlatform : PlatformBase
{
}
