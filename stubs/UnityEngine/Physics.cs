// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        Ignore = 1
    }

    public struct Ray
    {
        private Vector3 mOrigin;
        private Vector3 mDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            mOrigin = origin;
            mDirection = direction.normalized;
        }

        public Vector3 origin { get { return mOrigin; } set { mOrigin = value; } }
        public Vector3 direction { get { return mDirection; } set { mDirection = value.normalized; } }

        public Vector3 GetPoint(float distance) { return mOrigin + mDirection * distance; }

        public override string ToString()
        {
            return string.Format("Origin: {0}, Dir: {1}", mOrigin, mDirection);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    // No simulation here (see Rigidbody); rays and lines are cast against the world-space boxes
    // (Collider.bounds) of the enabled colliders on active objects, the nearest hit first. As in
    // Unity, a ray starting inside a collider does not hit it, and the default mask leaves out the
    // "Ignore Raycast" layer.
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static Vector3 mGravity = new Vector3(0f, -9.81f, 0f);

        public static Vector3 gravity { get { return mGravity; } set { mGravity = value; } }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = Cast(ray.origin, ray.direction, maxDistance, DefaultRaycastLayers, true);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return Cast(ray.origin, ray.direction, maxDistance, DefaultRaycastLayers, true);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Cast(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction != QueryTriggerInteraction.Ignore);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, maxDistance, layerMask, true);
        }

        public static bool Linecast(Vector3 start, Vector3 end)
        {
            return Cast(start, end - start, (end - start).magnitude, DefaultRaycastLayers, true).Length > 0;
        }

        private static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, bool hitTriggers)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            if (dir == Vector3.zero)
            {
                return hits.ToArray();
            }
            foreach (Object found in EngineLoop.FindObjects(typeof(Collider), false))
            {
                Collider collider = (Collider)found;
                float distance;
                if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0 && (hitTriggers || !collider.isTrigger)
                    && Enters(collider.bounds, origin, dir, out distance) && distance <= maxDistance)
                {
                    RaycastHit hit = new RaycastHit();
                    hit.collider = collider;
                    hit.distance = distance;
                    hit.point = origin + dir * distance;
                    hits.Add(hit);
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Where the ray enters the box (slab by slab); false when it misses or starts inside.
        private static bool Enters(Bounds box, Vector3 origin, Vector3 dir, out float distance)
        {
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { dir.x, dir.y, dir.z };
            float[] lo = { box.min.x, box.min.y, box.min.z };
            float[] hi = { box.max.x, box.max.y, box.max.z };
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near >= 0f;
        }
    }

    public enum PhysicMaterialCombine
    {
        Minimum = 2
    }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial(string name)
        {
            this.name = name;
        }

        public float dynamicFriction { get; set; }
        public float staticFriction { get; set; }
        public float bounciness { get; set; }
        public PhysicMaterialCombine frictionCombine { get; set; }
        public PhysicMaterialCombine bounceCombine { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }

        public Rigidbody attachedRigidbody
        {
            get { return gameObject == null ? null : gameObject.GetComponentInParent<Rigidbody>(); }
        }

        // The world-space box around the collider (around its position for a plain Collider).
        public virtual Bounds bounds
        {
            get { return WorldBox(Vector3.zero, Vector3.zero); }
        }

        // The world-space box around a local box of the given center and size.
        protected Bounds WorldBox(Vector3 center, Vector3 size)
        {
            if (transform == null) return new Bounds(center, size);
            Vector3 s = transform.lossyScale;
            Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            Quaternion r = transform.rotation;
            Vector3 ax = r * Vector3.right;
            Vector3 ay = r * Vector3.up;
            Vector3 az = r * Vector3.forward;
            Vector3 extents = new Vector3(
                Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y + Math.Abs(az.x) * half.z,
                Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y + Math.Abs(az.y) * half.z,
                Math.Abs(ax.z) * half.x + Math.Abs(ay.z) * half.y + Math.Abs(az.z) * half.z);
            return new Bounds(transform.TransformPoint(center), extents * 2f);
        }

        // No physics: the ray meets nothing.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds { get { return WorldBox(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds { get { return WorldBox(center, Vector3.one * radius * 2f); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        // Standing along the local y axis.
        public override Bounds bounds
        {
            get { return WorldBox(center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f)); }
        }
    }

    // Position and rotation are its transform's. The only simulation: on each fixed step a
    // non-kinematic body on an active object moves by its velocity and turns by its angular velocity
    // (held to maxAngularVelocity). Nothing collides, and as there is no ground to land on nothing
    // falls: no gravity is applied, and the part of a velocity along Physics.gravity is dropped.
    public class Rigidbody : Component
    {
        internal static void Step(float deltaTime)
        {
            foreach (Object found in EngineLoop.FindObjects(typeof(Rigidbody), false))
            {
                Rigidbody body = (Rigidbody)found;
                if (body.isKinematic)
                {
                    continue;
                }
                body.velocity = Vector3.ProjectOnPlane(body.velocity, Physics.gravity);
                body.position += body.velocity * deltaTime;
                Vector3 spin = body.angularVelocity;
                if (spin != Vector3.zero)
                {
                    float radians = Math.Min(spin.magnitude, body.maxAngularVelocity) * deltaTime;
                    body.rotation = Quaternion.AngleAxis(radians * Mathf.Rad2Deg, spin) * body.rotation;
                }
            }
        }

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool detectCollisions { get; set; } = true;
        public float maxAngularVelocity { get; set; } = 7f;

        public Vector3 position
        {
            get { return transform == null ? Vector3.zero : transform.position; }
            set { if (transform != null) transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform == null ? Quaternion.identity : transform.rotation; }
            set { if (transform != null) transform.rotation = value; }
        }

        public void MovePosition(Vector3 position) { this.position = position; }
        public void MoveRotation(Quaternion rot) { rotation = rot; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Collider otherCollider { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public ContactPoint[] contacts { get; set; }
    }

    public struct Bounds
    {
        private Vector3 mCenter;
        private Vector3 mExtents;

        public Bounds(Vector3 center, Vector3 size)
        {
            mCenter = center;
            mExtents = size * 0.5f;
        }

        public Vector3 center { get { return mCenter; } set { mCenter = value; } }
        public Vector3 size { get { return mExtents * 2f; } set { mExtents = value * 0.5f; } }
        public Vector3 extents { get { return mExtents; } set { mExtents = value; } }
        public Vector3 min { get { return mCenter - mExtents; } set { SetMinMax(value, max); } }
        public Vector3 max { get { return mCenter + mExtents; } set { SetMinMax(min, value); } }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            mExtents = (max - min) * 0.5f;
            mCenter = min + mExtents;
        }

        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.center - bounds.extents);
            Encapsulate(bounds.center + bounds.extents);
        }

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        public Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            return new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
        }

        public override string ToString()
        {
            return string.Format("Center: {0}, Extents: {1}", mCenter, mExtents);
        }
    }
}
