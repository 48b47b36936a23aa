// Stand-in for the Unity engine's physics: rigidbodies moved by Physics.Simulate (gravity and
// velocity, no collision response, no joints), colliders taken as world-aligned boxes for the
// Raycast, BoxCast and OverlapCapsule queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        internal Vector3? movePosition;
        internal Quaternion? moveRotation;

        /// <summary>Changes the velocity at once, as one fixed step of the force would (mass 1).</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            var perStep = mode == ForceMode.Force || mode == ForceMode.Acceleration;
            velocity += perStep ? force * Time.fixedDeltaTime : force;
        }

        public void MovePosition(Vector3 position) { movePosition = position; }
        public void MoveRotation(Quaternion rotation) { moveRotation = rotation; }
        /// <summary>
        /// Does nothing here, as bodies in this stub never sleep; in Unity it wakes a sleeping
        /// rigidbody.
        /// </summary>
        public void WakeUp() { }
    }

    public abstract class Collider : Component
    {
        public Vector3 center;

        internal abstract Vector3 LocalHalfSize { get; }

        internal void GetBounds(out Vector3 min, out Vector3 max)
        {
            // Only the transform's scale shapes the box, so a rotated collider keeps its unrotated
            // extents; Unity's bounds grow to enclose the rotated shape.
            var half = Vector3.Scale(transform.lossyScale, LocalHalfSize);
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            var worldCenter = transform.TransformPoint(center);
            min = worldCenter - half;
            max = worldCenter + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalHalfSize => size / 2;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>The axis the capsule runs along: 0 x, 1 y, 2 z.</summary>
        public int direction = 1;

        internal override Vector3 LocalHalfSize
        {
            get
            {
                var half = new Vector3(radius, radius, radius);
                half[direction] = Math.Max(height / 2, radius);
                return half;
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>Moves every body by one step: pending MovePosition and MoveRotation first, then
        /// gravity and velocity for the bodies that are not kinematic.</summary>
        public static void Simulate(float step)
        {
            foreach (var body in Active<Rigidbody>(~0))
            {
                if (body.movePosition.HasValue)
                    body.transform.position = body.movePosition.Value;
                if (body.moveRotation.HasValue)
                    body.transform.rotation = body.moveRotation.Value;
                body.movePosition = null;
                body.moveRotation = null;
                if (body.isKinematic)
                    continue;
                if (body.useGravity)
                    body.velocity += gravity * step;
                body.transform.position += body.velocity * step;
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, Vector3.zero, direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>Sweeps a box of the given half extents; the orientation is not taken into account.</summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo,
            Quaternion orientation, float maxDistance, int layerMask)
        {
            return Cast(center, halfExtents, direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>
        /// This tests the capsule's axis-aligned bounds rather than its rounded shape and ignores
        /// queryTriggerInteraction, which in Unity decides whether trigger colliders are returned.
        /// </summary>
        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction)
        {
            var min = Vector3.Min(point0, point1) - Vector3.one * radius;
            var max = Vector3.Max(point0, point1) + Vector3.one * radius;
            return Active<Collider>(layerMask).Where(c =>
            {
                c.GetBounds(out var cMin, out var cMax);
                return Enumerable.Range(0, 3).All(a => cMin[a] <= max[a] && min[a] <= cMax[a]);
            }).ToArray();
        }

        static IEnumerable<T> Active<T>(int layerMask)
        {
            return EngineLoop.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components.OfType<T>()).ToList();
        }

        /// <summary>A ray from origin against each box grown by grow; boxes that hold the origin are
        /// not hit.</summary>
        static bool Cast(Vector3 origin, Vector3 grow, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            direction = direction.normalized;
            foreach (var collider in Active<Collider>(layerMask))
            {
                collider.GetBounds(out var min, out var max);
                min -= grow;
                max += grow;
                if (Enumerable.Range(0, 3).All(a => origin[a] > min[a] && origin[a] < max[a]))
                    continue;
                float near = 0, far = hitInfo.collider ? hitInfo.distance : maxDistance;
                for (int a = 0; a < 3 && near <= far; a++)
                {
                    if (Math.Abs(direction[a]) < 1e-6f)
                    {
                        if (origin[a] < min[a] || origin[a] > max[a])
                            far = -1;
                        continue;
                    }
                    float t1 = (min[a] - origin[a]) / direction[a], t2 = (max[a] - origin[a]) / direction[a];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                    hitInfo = new RaycastHit { point = origin + direction * near, distance = near, collider = collider };
            }
            return hitInfo.collider;
        }
    }
}
