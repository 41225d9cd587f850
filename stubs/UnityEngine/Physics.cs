// Stands in for Unity's physics components (UnityEngine.Collider2D family, Rigidbody2D, Physics2D, Physics,
// Collider family): colliders give their world bounds and points from their transform; there is no physics
// scene, so casts hit nothing and bodies only hold their values.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        protected virtual Vector2[] LocalCorners() => new[] { offset };
        public Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue);
                foreach (var p in LocalCorners())
                {
                    var w = transform.TransformPoint(p);
                    min = Vector3.Min(min, w);
                    max = Vector3.Max(max, w);
                }
                min.z = max.z = transform.position.z;
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        protected override Vector2[] LocalCorners()
        {
            var e = size * 0.5f;
            return new[] { offset - e, offset + e, offset + new Vector2(e.x, -e.y), offset + new Vector2(-e.x, e.y) };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        protected override Vector2[] LocalCorners() => new[] { offset - Vector2.one * radius, offset + Vector2.one * radius };
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[] pointsValue = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        /// <summary>Like Unity, reading gives a fresh copy.</summary>
        public Vector2[] points { get => (Vector2[])pointsValue.Clone(); set => pointsValue = (Vector2[])value.Clone(); }
        public int pathCount => 1;
        public Vector2[] GetPath(int index) => points;
        public void SetPath(int index, Vector2[] path) => points = path;
        protected override Vector2[] LocalCorners()
        {
            var r = points;
            for (int i = 0; i < r.Length; i++) r[i] += offset;
            return r;
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity, position;
        public float angularVelocity, mass = 1, gravityScale = 1, rotation;
        public bool isKinematic, useFullKinematicContacts, simulated = true;
        public RigidbodyType2D bodyType;
        public void MovePosition(Vector2 p) => transform.position = p;
        public void AddForce(Vector2 force) => velocity += force / mass;
        public void AddForceAtPosition(Vector2 force, Vector2 p) => AddForce(force);
    }

    public struct ContactFilter2D
    {
        public bool useTriggers, useLayerMask;
        public LayerMask layerMask;
    }

    public struct RaycastHit2D
    {
        public Vector2 point, normal;
        public float distance, fraction;
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public struct ColliderDistance2D
    {
        public Vector2 pointA, pointB, normal;
        public float distance;
        public bool isValid, isOverlapped;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D filter, RaycastHit2D[] results, float distance = float.PositiveInfinity) => 0;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity) => default;
        /// <summary>Distance between the two colliders' bounds (boxes).</summary>
        public static ColliderDistance2D Distance(Collider2D a, Collider2D b)
        {
            if (a == null || b == null) return default;
            Bounds ba = a.bounds, bb = b.bounds;
            var pa = (Vector2)new Vector3(Mathf.Clamp(bb.center.x, ba.min.x, ba.max.x), Mathf.Clamp(bb.center.y, ba.min.y, ba.max.y));
            var pb = (Vector2)new Vector3(Mathf.Clamp(pa.x, bb.min.x, bb.max.x), Mathf.Clamp(pa.y, bb.min.y, bb.max.y));
            var gap = new Vector2(Math.Max(bb.min.x - ba.max.x, ba.min.x - bb.max.x), Math.Max(bb.min.y - ba.max.y, ba.min.y - bb.max.y));
            var overlapped = gap.x < 0 && gap.y < 0;
            var d = overlapped ? Math.Max(gap.x, gap.y) : new Vector2(Math.Max(gap.x, 0), Math.Max(gap.y, 0)).magnitude;
            return new ColliderDistance2D { pointA = pa, pointB = pb, normal = (pb - pa).normalized, distance = d, isValid = true, isOverlapped = overlapped };
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Bounds bounds;
    }
    public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
    public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { hit = default; return false; }
    }
}
