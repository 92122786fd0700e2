// Stand-in for the Unity engine (not Unity's code): plain rigid bodies, colliders and the physics step.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
    }

    /// <summary>
    /// A collider with no shape of its own (it touches nothing); SphereCollider, BoxCollider and
    /// CapsuleCollider give the shapes.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>
        /// Signed distance from p to this shape's surface in world units (negative inside) and the
        /// outward normal there.
        /// </summary>
        internal virtual float SignedDistance(Vector3 p, out Vector3 normal)
        {
            normal = Vector3.up;
            return float.PositiveInfinity;
        }

        internal static float MaxAbs(float a, float b) { return Mathf.Max(Mathf.Abs(a), Mathf.Abs(b)); }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(Vector3.zero); } }

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(MaxAbs(s.x, s.y), Mathf.Abs(s.z)); }
        }

        internal override float SignedDistance(Vector3 p, out Vector3 normal)
        {
            Vector3 d = p - WorldCenter;
            float m = d.magnitude;
            normal = m > 1e-6f ? d / m : Vector3.up;
            return m - WorldRadius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 HalfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
            }
        }

        /// <summary>The box's world-space bounds (exact when it is not rotated).</summary>
        internal void WorldBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(Vector3.zero), h = HalfExtents;
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(h.x, 0f, 0f), ay = r * new Vector3(0f, h.y, 0f), az = r * new Vector3(0f, 0f, h.z);
            Vector3 e = new Vector3(
                Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            min = c - e;
            max = c + e;
        }

        internal override float SignedDistance(Vector3 p, out Vector3 normal)
        {
            Quaternion rot = transform.rotation;
            Vector3 local = Quaternion.Inverse(rot) * (p - transform.TransformPoint(Vector3.zero));
            Vector3 h = HalfExtents;
            Vector3 q = new Vector3(Mathf.Abs(local.x) - h.x, Mathf.Abs(local.y) - h.y, Mathf.Abs(local.z) - h.z);
            if (q.x > 0f || q.y > 0f || q.z > 0f)
            {
                Vector3 closest = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
                Vector3 d = local - closest;
                float m = d.magnitude;
                normal = rot * (d / m);
                return m;
            }
            // Inside: out through the nearest face.
            int axis = q.x >= q.y && q.x >= q.z ? 0 : q.y >= q.z ? 1 : 2;
            Vector3 n = Vector3.zero;
            n[axis] = local[axis] >= 0f ? 1f : -1f;
            normal = rot * n;
            return q[axis];
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public Vector3 center;
        /// <summary>The axis the capsule runs along: 0 = X, 1 = Y, 2 = Z.</summary>
        public int direction = 1;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * (direction == 0 ? MaxAbs(s.y, s.z) : direction == 1 ? MaxAbs(s.x, s.z) : MaxAbs(s.x, s.y));
            }
        }

        /// <summary>The ends of the capsule's inner segment in world space.</summary>
        internal void Segment(out Vector3 a, out Vector3 b)
        {
            Vector3 s = transform.lossyScale;
            float r = WorldRadius;
            float half = Mathf.Max(height * Mathf.Abs(s[direction]) * 0.5f, r);
            Vector3 axis = Vector3.zero;
            axis[direction] = 1f;
            axis = transform.rotation * axis;
            Vector3 c = transform.TransformPoint(center);
            a = c - axis * (half - r);
            b = c + axis * (half - r);
        }

        internal override float SignedDistance(Vector3 p, out Vector3 normal)
        {
            Segment(out Vector3 a, out Vector3 b);
            Vector3 ab = b - a;
            float len2 = ab.sqrMagnitude;
            float t = len2 > 1e-12f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2) : 0f;
            Vector3 d = p - (a + ab * t);
            float m = d.magnitude;
            normal = m > 1e-6f ? d / m : Vector3.up;
            return m - WorldRadius;
        }
    }

    /// <summary>What OnCollisionEnter receives: the other side of the contact.</summary>
    public class Collision
    {
        public Collider collider;
    }

    /// <summary>
    /// A plain physics step: gravity and velocity for non-kinematic bodies, a moving sphere pushed out
    /// of what it touches with its speed into the surface reflected, OnCollisionEnter when a contact
    /// starts, OnTriggerEnter/OnTriggerExit when a trigger starts and stops overlapping a body.
    /// </summary>
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        /// <summary>Below this speed into a surface the ball stops instead of bouncing.</summary>
        const float RestSpeed = 0.5f;
        /// <summary>The farthest a body moves in one part of a step (less than the ball's radius).</summary>
        const float MaxMove = 0.1f;
        /// <summary>A contact lasts while the shapes are within this gap.</summary>
        const float ContactMargin = 0.01f;

        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>(PairComparer.Instance);
        static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>(PairComparer.Instance);

        /// <summary>Forgets every contact and overlap and puts gravity back (for a fresh engine).</summary>
        internal static void Reset()
        {
            contacts.Clear();
            overlaps.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        /// <summary>One fixed step of dt seconds; the engine calls it after FixedUpdate. It is run in parts in
        /// which no body moves more than MaxMove, so a fast ball can't pass into or through a wall in one go.</summary>
        internal static void Simulate(float dt)
        {
            float fastest = 0f;
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
                if (rb != null && !rb.isKinematic) fastest = Mathf.Max(fastest, rb.velocity.magnitude);
            int parts = Mathf.Max(1, Mathf.CeilToInt(fastest * dt / MaxMove));
            for (int i = 0; i < parts; i++) Step(dt / parts);
        }

        static void Step(float dt)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb == null || rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
                if (rb.angularVelocity.sqrMagnitude > 1e-12f)
                {
                    Vector3 w = rb.angularVelocity;
                    rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * rb.transform.rotation;
                }
            }

            var live = new List<Collider>();
            var bodies = new Dictionary<Collider, Rigidbody>(PairComparer.Instance);
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c == null || !c.enabled) continue;
                live.Add(c);
                bodies[c] = c.attachedRigidbody;
            }
            var liveSet = new HashSet<Collider>(live, PairComparer.Instance);
            // Disabled, inactive or destroyed colliders leave their pairs without a message.
            overlaps.RemoveWhere(p => !liveSet.Contains(p.Item1) || !liveSet.Contains(p.Item2));

            // Contacts not seen again this step (apart, or the sphere stopped moving) end.
            var touching = new HashSet<(Collider, Collider)>(PairComparer.Instance);
            for (int i = 0; i < live.Count; i++)
            {
                var s = live[i] as SphereCollider;
                if (s == null || s.isTrigger || !IsMoving(bodies[s])) continue;
                for (int j = 0; j < live.Count; j++)
                {
                    Collider o = live[j];
                    if (i == j || o.isTrigger || o.gameObject == s.gameObject) continue;
                    if (bodies[o] != null && bodies[o] == bodies[s]) continue;
                    // Two moving spheres meet once per step.
                    if (o is SphereCollider && IsMoving(bodies[o]) && j < i) continue;
                    if (s == null || !s.enabled || !IsMoving(bodies[s])) break;
                    if (o == null || !o.enabled) continue;
                    Collide(s, bodies[s], o, bodies[o], touching);
                }
            }
            contacts.Clear();
            contacts.UnionWith(touching);

            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject) continue;
                    bool pair = (a.isTrigger && bodies[b] != null) || (b.isTrigger && bodies[a] != null);
                    if (!pair) continue;
                    bool was = overlaps.Contains((a, b)) || overlaps.Contains((b, a));
                    if (a == null || b == null || !a.enabled || !b.enabled)
                    {
                        overlaps.Remove((a, b));
                        overlaps.Remove((b, a));
                        continue;
                    }
                    bool now = Gap(a, b) <= 0f;
                    if (now && !was)
                    {
                        overlaps.Add((a, b));
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        if (b != null && a != null) b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                    else if (!now && was)
                    {
                        overlaps.Remove((a, b));
                        overlaps.Remove((b, a));
                        a.gameObject.SendMessage("OnTriggerExit", b);
                        if (b != null && a != null) b.gameObject.SendMessage("OnTriggerExit", a);
                    }
                }
            }
        }

        /// <summary>Compares colliders by reference, whatever Object's own equality does.</summary>
        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>, IEqualityComparer<Collider>
        {
            internal static readonly PairComparer Instance = new PairComparer();
            public bool Equals((Collider, Collider) a, (Collider, Collider) b)
            {
                return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2);
            }
            public int GetHashCode((Collider, Collider) p) { return GetHashCode(p.Item1) * 31 + GetHashCode(p.Item2); }
            public bool Equals(Collider a, Collider b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Collider c) { return RuntimeHelpers.GetHashCode(c); }
        }

        static bool IsMoving(Rigidbody rb) { return rb != null && !rb.isKinematic; }

        static void Collide(SphereCollider s, Rigidbody body, Collider o, Rigidbody otherBody, HashSet<(Collider, Collider)> touching)
        {
            float dist = o.SignedDistance(s.WorldCenter, out Vector3 n);
            float gap = dist - s.WorldRadius;
            bool was = contacts.Contains((s, o)) || contacts.Contains((o, s));
            if (gap > 0f)
            {
                if (was && gap <= ContactMargin) touching.Add((s, o));
                return;
            }
            touching.Add((s, o));

            body.transform.position += n * -gap;
            Vector3 otherVelocity = otherBody != null ? otherBody.velocity : Vector3.zero;
            Vector3 before = body.velocity;
            float vn = Vector3.Dot(before - otherVelocity, n);
            if (vn < 0f)
                body.velocity = before - (vn > -RestSpeed ? 1f : 2f) * vn * n;

            if (was) return;
            var toSphere = new Collision { collider = o };
            var toOther = new Collision { collider = s };
            s.gameObject.SendMessage("OnCollisionEnter", toSphere);
            if (o != null && s != null) o.gameObject.SendMessage("OnCollisionEnter", toOther);
        }

        /// <summary>Gap between two shapes: above 0 apart, 0 or below touching.</summary>
        static float Gap(Collider a, Collider b)
        {
            if (a is SphereCollider sa) return b.SignedDistance(sa.WorldCenter, out _) - sa.WorldRadius;
            if (b is SphereCollider sb) return a.SignedDistance(sb.WorldCenter, out _) - sb.WorldRadius;
            if (a is CapsuleCollider ca) return CapsuleGap(ca, b);
            if (b is CapsuleCollider cb) return CapsuleGap(cb, a);
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                ba.WorldBounds(out Vector3 amin, out Vector3 amax);
                bb.WorldBounds(out Vector3 bmin, out Vector3 bmax);
                bool apart = amax.x < bmin.x || bmax.x < amin.x || amax.y < bmin.y || bmax.y < amin.y
                    || amax.z < bmin.z || bmax.z < amin.z;
                return apart ? 1f : 0f;
            }
            return float.PositiveInfinity;
        }

        // The capsule as spheres along its segment: close enough for overlap tests.
        static float CapsuleGap(CapsuleCollider c, Collider other)
        {
            c.Segment(out Vector3 a, out Vector3 b);
            float r = c.WorldRadius, best = float.PositiveInfinity;
            const int samples = 9;
            for (int i = 0; i < samples; i++)
            {
                Vector3 p = Vector3.Lerp(a, b, i / (float)(samples - 1));
                best = Mathf.Min(best, other.SignedDistance(p, out _) - r);
            }
            return best;
        }
    }
}
