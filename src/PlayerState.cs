/// <summary>
/// A player's movement state: on ground, in the air, or climbing up or down.
/// </summary>
public enum PlayerState
{
    OnGround,
    OnAir,
    ClimbingUp,
    ClimbingDown
}
