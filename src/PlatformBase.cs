/*
 * Base for platforms, holding an X-velocity flag and an exit direction.
 */
using UnityEngine;

public class PlatformBase : MonoBehaviour
{
    public bool disabledXVelocity;
    public Vector3 exitDirection;
    public Vector3 GetExitDirection()
    {
        return exitDirection;
    }
}
