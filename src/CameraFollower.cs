using UnityEngine;

/// <summary>
/// Keeps the camera at an offset from its target.
/// </summary>
public class CameraFollower : MonoBehaviour
{
    public Transform target;
    public Vector3 offset = new Vector3(0, 3, -10);

    void LateUpdate()
    {
        if (target)
            transform.position = target.position + offset;
    }

    public void ChangeZDistance(float value)
    {
        offset.z = value;
    }
}
