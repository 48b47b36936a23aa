/*
 * Represents one rope segment that takes pushes through its Rigidbody and finds the RopeSpawn
 * among its parents, which supplies the rope's start and finish points and the segment closest to
 * a player; a jump point between those ends is passed to the shared physics simulation, then the
 * simulated player is reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rope : PlatformBase
{
    [Range(0,1)]
    public float jumpRange = 0.5f;
    [SerializeField]
    private Vector3 exitForce;
    public Rope parentRope;
    public float ropeMultiplier;
    private List<Vector3> jumpPath = new List<Vector3>();
    private RopeSpawn ropeManager;
    public RopeSpawn RopeManager
    {
        get
        {
            if(ropeManager == null)
            {
                ropeManager = GetComponentInParent<RopeSpawn>();
            }
            return ropeManager;
        }
        set
        {
            ropeManager = value;
        }
    }
    Rigidbody rigid;

    /// <summary>
    /// Caches the Rigidbody and parent RopeSpawn; the RopeManager getter also looks up the spawn
    /// again if it is still null.
    /// </summary>
    private void Awake()
    {
        rigid = GetComponent<Rigidbody>();
        RopeManager = GetComponentInParent<RopeSpawn>();
    }

    public float GetRopeSpeedMultiplier()
    {
        return ropeMultiplier;
    }

    public Vector3 GetExitForce()
    {
        return exitForce;
    }

    public void SetExitForce(Vector3 force)
    {
        exitForce = force;
    }

    public void SetParentRope(Rope parent)
    {
        parentRope = parent;
    }

    public Rope GetParentRope()
    {
        return parentRope;
    }

    public Rope GetClosestRope(Controller player)
    {
        return RopeManager.GetClosestRopePart(player.transform.position);
    }

    public void AddForce(Vector3 forceDirection)
    {
        
        // Pushes are ignored once the segment moves faster than 1.5 units per second; otherwise a
        // unit direction becomes a force of 500.
        if(rigid.velocity.magnitude > 1.5f)
            return;
        
        rigid.AddForce(forceDirection * 500);

    }

    public void CalculateJumpPath()
    {
        jumpPath = PhysicsSimulation.Instance.RopeSimulation(GetJumpPosition(), this);
        PhysicsSimulation.Instance.ResetPlayer();
    }

    public void ResetPath()
    {
        jumpPath.Clear();
    }

    private Vector3 GetJumpPosition()
    {
        Vector3 ropeDirection = RopeManager.GetFinishPosition() - RopeManager.GetStartPosition();
        Vector3 jumpPosition = RopeManager.GetStartPosition() + ropeDirection * jumpRange;
        return jumpPosition;
    }

    private void OnDrawGizmos()
    {
    }
}
