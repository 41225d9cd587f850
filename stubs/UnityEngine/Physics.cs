// Stands in for Unity's physics components (UnityEngine.Collider2D family, Rigidbody2D, Physics2D, Physics,
// Collider family): colliders give their world bounds and shapes from their transform; a ray cast hits the
// nearest active collider of the scene; bodies only hold their values.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        protected virtual Vector2[] LocalCorners() => new[] { offset };
        /// <summary>Distance along a ray (unit direction) to where it enters the shape's outline in world space (0 from inside, -1 missed).</summary>
        internal virtual float Cast(Vector2 origin, Vector2 dir)
        {
            var shape = Array.ConvertAll(LocalCorners(), p => (Vector2)transform.TransformPoint(p));
            float nearest = -1;
            bool inside = false;
            for (int i = 0, j = shape.Length - 1; i < shape.Length; j = i++)
            {
                Vector2 a = shape[j], edge = shape[i] - a, toA = a - origin;
                if ((shape[i].y > origin.y) != (a.y > origin.y) && origin.x < a.x + edge.x * (origin.y - a.y) / edge.y) inside = !inside;
                var cross = dir.x * edge.y - dir.y * edge.x;
                float t = (toA.x * edge.y - toA.y * edge.x) / cross, u = (toA.x * dir.y - toA.y * dir.x) / cross;
                if (cross != 0 && t >= 0 && u >= 0 && u <= 1 && (nearest < 0 || t < nearest)) nearest = t;
            }
            return inside ? 0 : nearest;
        }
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
            return new[] { offset - e, offset + new Vector2(e.x, -e.y), offset + e, offset + new Vector2(-e.x, e.y) };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        protected override Vector2[] LocalCorners() => new[] { offset - Vector2.one * radius, offset + Vector2.one * radius };
        internal override float Cast(Vector2 origin, Vector2 dir)
        {
            var scale = transform.lossyScale;
            return Physics.CastSphere(origin, dir, transform.TransformPoint(offset), radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y)));
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        /// <summary>Like Unity, reading gives a fresh copy; a saved scene holds them as "m_Points".</summary>
        public Vector2[] points { get => (Vector2[])m_Points.Clone(); set => m_Points = (Vector2[])value.Clone(); }
        protected override Vector2[] LocalCorners()
        {
            var r = points;
            for (int i = 0; i < r.Length; i++) r[i] += offset;
            return r;
        }
    }


    /// <summary>
    /// No simulation runs here, so velocity never moves the body, and MovePosition sets the
    /// position at once rather than at the next physics step as Unity does.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public bool useFullKinematicContacts;
        public void MovePosition(Vector2 p) => transform.position = p;
        /// <summary>
        /// The point is ignored, so no torque arises, and the whole force divided by mass is added
        /// to velocity at once; Unity applies a force over the fixed time step.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 p) => velocity += force / mass;
    }

    public struct ContactFilter2D { }

    public struct RaycastHit2D
    {
        public float distance;
        public Collider2D collider;
    }

    public struct ColliderDistance2D
    {
        public Vector2 pointA, pointB, normal;
        public float distance;
        public bool isValid, isOverlapped;
    }

    public static class Physics2D
    {
        /// <summary>The hits within distance, nearest first, as many as results holds; their count.</summary>
        public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D filter, RaycastHit2D[] results, float distance = float.PositiveInfinity)
        {
            // The filter argument is never read here, so unlike Unity no layer or trigger
            // filtering takes place.
            var dir = direction.normalized;
            var hits = new System.Collections.Generic.List<RaycastHit2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled) continue;
                var d = c.Cast(origin, dir);
                if (d >= 0 && d <= distance) hits.Add(new RaycastHit2D { distance = d, collider = c });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            var n = Math.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, n);
            return n;
        }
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

    public abstract class Collider : Behaviour
    {
        /// <summary>Distance along the ray (unit direction) to where it enters the shape (0 from inside, -1 missed).</summary>
        internal abstract float Cast(Vector3 origin, Vector3 dir);
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        /// <summary>The slabs of the box in its own space (rotated and scaled by its transform; a ray's distance maps over unchanged).</summary>
        internal override float Cast(Vector3 origin, Vector3 dir)
        {
            Vector3 o = transform.InverseTransformPoint(origin) - center, d = transform.InverseTransformPoint(origin + dir) - center - o;
            float enter = 0, exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float e = size[i] * 0.5f, t1 = (-e - o[i]) / d[i], t2 = (e - o[i]) / d[i];
                if (d[i] == 0) { if (Math.Abs(o[i]) > e) exit = -1; continue; }
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter > exit ? -1 : enter;
        }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override float Cast(Vector3 origin, Vector3 dir)
        {
            var s = transform.lossyScale;
            return Physics.CastSphere(origin, dir, transform.TransformPoint(center), radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))));
        }
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest hit of the active colliders, at any distance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            // A collider that contains the origin is hit here at distance 0, while Unity's
            // Physics.Raycast does not report colliders the ray starts inside.
            var dir = direction.normalized;
            hit = default;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled) continue;
                var d = c.Cast(origin, dir);
                if (d >= 0 && (hit.collider == null || d < hit.distance)) hit = new RaycastHit { distance = d, collider = c };
            }
            return hit.collider != null;
        }

        /// <summary>Distance along a ray (unit direction) to where it enters a sphere or circle (0 from inside, -1 missed).</summary>
        internal static float CastSphere(Vector3 origin, Vector3 dir, Vector3 center, float radius)
        {
            var toCenter = center - origin;
            float along = Vector3.Dot(toCenter, dir), rest = radius * radius - (toCenter.sqrMagnitude - along * along);
            return toCenter.sqrMagnitude <= radius * radius ? 0 : rest < 0 || along < 0 ? -1 : along - (float)Math.Sqrt(rest);
        }
    }
}
