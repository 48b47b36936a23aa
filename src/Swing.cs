/*
 * Forwards swing queries to a SwingRotate found among its parents in Start, and begins swinging by
 * enabling that component; calls made before Start runs find no rotator.
 */
using UnityEngine;

public class Swing : PlatformBase
{
    public Vector3 exitForce;
    public float exitGravity;
    SwingRotate rotator;

    void Start()
    {
        rotator = GetComponentInParent<SwingRotate>();
    }

    public Vector3 GetExitForce()
    {
        return exitForce;
    }

    public float GetExitGravity()
    {
        return exitGravity;
    }

    public void StartSwing()
    {
        rotator.enabled = true;
    }

    public float GetSwingPosition()
    {
        return rotator.GetSwingPosition();
    }

    public SwingStopData GetStopData()
    {
        return rotator.CalculateStopTime();
    }
}
