/*
 * At Awake builds segmentCount rope segments below this anchor, each linked to the one above and
 * given the anchor's multiplier and exit force, and lists them top to bottom.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Top anchor of a rope: creates the rope's segments below it, each hanging from the one above.
/// </summary>
public class RopeSpawn : MonoBehaviour
{
    public int segmentCount = 8;
    public float segmentLength = 0.5f;
    public float ropeMultiplier = 1f;
    public Vector3 exitForce;
    private List<Rope> segments = new List<Rope>();

    void Awake()
    {
        Rope above = null;
        for (int i = 0; i < segmentCount; i++)
        {
            var segment = new GameObject("RopePart" + i, typeof(Rigidbody), typeof(Rope));
            segment.transform.parent = transform;
            // Segment i hangs (i + 1) lengths down: with length 0.5, the first sits at -0.5 and
            // the eighth at -4 on local y.
            segment.transform.localPosition = Vector3.down * segmentLength * (i + 1);
            var rope = segment.GetComponent<Rope>();
            rope.ropeMultiplier = ropeMultiplier;
            rope.SetParentRope(above);
            rope.SetExitForce(exitForce);
            segments.Add(rope);
            above = rope;
        }
    }

    public Vector3 GetStartPosition()
    {
        return transform.position;
    }

    public Vector3 GetFinishPosition()
    {
        // The last segment is the lowest; with segmentCount 0 the list is empty and this index
        // throws.
        return segments[segments.Count - 1].transform.position;
    }

    public Rope GetClosestRopePart(Vector3 position)
    {
        Rope closest = null;
        foreach (var segment in segments)
        {
            // Only a strictly shorter distance replaces the pick, so ties keep the higher segment;
            // with no segments the result is null.
            if (closest == null || Vector3.Distance(segment.transform.position, position) < Vector3.Distance(closest.transform.position, position))
                closest = segment;
        }
        return closest;
    }
}
