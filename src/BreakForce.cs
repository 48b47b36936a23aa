using UnityEngine;

/// <summary>
/// Area that pushes a player entering it once, along its break direction.
/// </summary>
public class BreakForce : MonoBehaviour
{
    public Vector3 breakDirection;

    public Vector3 GetBreakDirection()
    {
        return breakDirection;
    }
}
