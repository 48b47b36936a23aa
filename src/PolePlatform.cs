/*
 * Models a vertical pole whose base is its transform position and whose top sits one scaled
 * collider height above it; a point a jumpRange fraction up the pole goes to the shared physics
 * simulation to build a jump path, and the simulated player is reset afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class PolePlatform : PlatformBase
{
    public enum PoleType { Fire, Dance}
    public PoleType poleType;
    [Range(0,1)]
    public float jumpRange = 0.5f;
    public float downGravity;
    [SerializeField]
    private Vector3 exitForce;
    private BoxCollider coll;
    private List<Vector3> jumpPath = new List<Vector3>();

    /// <summary>
    /// Fetches the BoxCollider on first read and caches it, since the finish position depends on
    /// it.
    /// </summary>
    public BoxCollider Coll
    {
        get
        {
            if(coll == null)
            {
                coll = GetComponent<BoxCollider>();
            }
            return coll;
        }
        set
        {
            coll = value;
        }
    }

    public float GetPoleSpeedMultiplier()
    {
        return downGravity;
    }

    public Vector3 GetExitForce()
    {
        return exitForce;
    }

    public void CalculateJumpPath()
    {
        jumpPath = PhysicsSimulation.Instance.PoleSimulation(GetJumpPosition(), this);
        PhysicsSimulation.Instance.ResetPlayer();
    }

    public void ResetPath()
    {
        jumpPath.Clear();
    }

    /// <summary>
    /// Interpolates from base to top: jumpRange 0.5 on a 6-unit pole gives a point 3 units up.
    /// </summary>
    private Vector3 GetJumpPosition()
    {
        Vector3 poleDirection = GetFinishPosition() - GetStartPosition();
        Vector3 jumpPosition = GetStartPosition() + poleDirection * jumpRange;
        return jumpPosition;
    }

    Vector3 GetStartPosition()
    {
        // The pole's base is its own position, wherever its parent stands.
        return transform.position;
    }

    Vector3 GetFinishPosition()
    {
        // E.g. collider height 2 and local y scale 3 put the top 6 units above the base.
        float scale = Coll.size.y * transform.localScale.y;
        return GetStartPosition() + Vector3.up * scale;
    }

    private void OnDrawGizmos()
    {
    }
}
