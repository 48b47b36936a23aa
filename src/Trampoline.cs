/*
 * Stores a trampoline's launch vector and precomputes three simulated paths, starting from the top
 * centre, right edge and left edge of its BoxCollider.
 */
using UnityEngine;
using System.Collections.Generic;
public class Trampoline : PlatformBase
{
    [Range(0,60)]
    public int jumpPower;
    public Vector3 jumpDirection;

    public List<List<Vector3>> paths = new List<List<Vector3>>();

    /// <summary>
    /// Scales jumpDirection by jumpPower, e.g. (0,1,0) at power 20 gives (0,20,0).
    /// </summary>
    public Vector3 GetJumpDirection()
    {
        return jumpDirection * jumpPower;
    }

    public Vector3 GetMoveDirection()
    {
        // An x of exactly zero counts as right.
        if (jumpDirection.x < 0)
            return Vector3.left;
        else
            return Vector3.right;
    }

    public void CalculatePaths()
    {
        paths.Clear();

        BoxCollider coll = GetComponent<BoxCollider>();
        float modifier = 0.5f;

        // Half the collider height is scaled by its own and its parent's y scale; a transform with
        // no parent throws here.
        Vector3 defaultPos = coll.transform.position + coll.center + 
                             (Vector3.up * coll.size.y * modifier * coll.transform.localScale.y * coll.transform.parent.localScale.y);
        // E.g. size.x 4, own x scale 1 and parent x scale 2 put the right edge 4 units right of
        // the centre.
        Vector3 rightPos = defaultPos + Vector3.right * coll.size.x * coll.transform.localScale.x * coll.transform.parent.localScale.x * modifier;
        Vector3 leftPos = defaultPos + Vector3.right * coll.size.x * coll.transform.localScale.x * coll.transform.parent.localScale.x * -modifier;
        
        // Each start point is simulated, then the player is reset before the next.
        paths.Add(PhysicsSimulation.Instance.TrampolineSimulation(defaultPos, this));
        PhysicsSimulation.Instance.ResetPlayer();
        paths.Add(PhysicsSimulation.Instance.TrampolineSimulation(rightPos, this));
        PhysicsSimulation.Instance.ResetPlayer();
        paths.Add(PhysicsSimulation.Instance.TrampolineSimulation(leftPos, this));
        PhysicsSimulation.Instance.ResetPlayer();
    }

    public void ResetPath()
    {
        paths.Clear();
    }

    private void OnDrawGizmos()
    {
    }
}
