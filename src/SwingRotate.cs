using UnityEngine;

/// <summary>
/// When the swing next stops at an end of its arc: the time until then, and the end (1 or -1).
/// </summary>
public struct SwingStopData
{
    public float stopTime;
    public float stopPosition;
}

/// <summary>
/// Swings its transform back and forth about z while enabled.
/// </summary>
public class SwingRotate : MonoBehaviour
{
    public float swingAngle = 45f;
    public float swingPeriod = 2f;
    private float swingTime;

    void Update()
    {
        swingTime += Time.deltaTime;
        transform.localEulerAngles = new Vector3(0, 0, swingAngle * GetSwingPosition());
    }

    /// <summary>
    /// Where the swing is in its arc, from -1 to 1.
    /// </summary>
    public float GetSwingPosition()
    {
        return Mathf.Sin(swingTime * 2 * Mathf.PI / swingPeriod);
    }

    public SwingStopData CalculateStopTime()
    {
        // The swing stops at its ends, a quarter period after passing the middle and then every
        // half period, at 1 and -1 in turn.
        float halfPeriod = swingPeriod / 2;
        float stops = Mathf.Floor((swingTime - swingPeriod / 4) / halfPeriod) + 1;
        return new SwingStopData
        {
            stopTime = stops * halfPeriod + swingPeriod / 4 - swingTime,
            stopPosition = stops % 2 == 0 ? 1 : -1
        };
    }
}
