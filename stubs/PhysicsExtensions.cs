// Stand-in for the PhysicsExtensions helper: a capsule collider's overlap query in world space.
using UnityEngine;

public static class PhysicsExtensions
{
    public static Collider[] OverlapCapsule(CapsuleCollider collider, LayerMask layerMask, QueryTriggerInteraction queryTriggerInteraction)
    {
        var scale = collider.transform.lossyScale;
        var axis = Vector3.zero;
        axis[collider.direction] = 1;
        var radius = collider.radius * Mathf.Abs(scale[(collider.direction + 1) % 3]);
        var halfLength = Mathf.Abs(scale[collider.direction]) * collider.height / 2 - radius;
        var center = collider.transform.TransformPoint(collider.center);
        var offset = collider.transform.rotation * axis * (halfLength > 0 ? halfLength : 0);
        return Physics.OverlapCapsule(center - offset, center + offset, radius, layerMask, queryTriggerInteraction);
    }
}
