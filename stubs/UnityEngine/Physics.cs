// Stand-in of the Unity engine (UnityEngine) for building and running the game on .NET: plain physics.
// Colliders are boxes, and capsules for character controllers, at their transforms; queries and trigger messages work from
// those shapes by distance functions. No rigid-body dynamics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's RaycastHit, this one carries no normal or rigidbody. Only point, distance and
    /// collider are set, and transform follows from collider.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // World shape: a box (center, rotation, half extents) or a capsule (segment p1-p2, radius).
        internal bool box;
        internal Vector3 c, half, p1, p2;
        internal Quaternion rot;
        internal float r;
        internal virtual void Shape() { }

        internal float Distance(Vector3 p)
        {
            if (!box) return PhysicsWorld.SegmentDistance(p, p1, p2) - r;
            Vector3 q = Quaternion.Inverse(rot) * (p - c);
            Vector3 d = new Vector3(Math.Abs(q.x) - half.x, Math.Abs(q.y) - half.y, Math.Abs(q.z) - half.z);
            Vector3 o = new Vector3(Math.Max(d.x, 0), Math.Max(d.y, 0), Math.Max(d.z, 0));
            return o.magnitude + Math.Min(Math.Max(d.x, Math.Max(d.y, d.z)), 0f);
        }

        internal Vector3 Normal(Vector3 p)
        {
            const float e = 1e-3f;
            return new Vector3(Distance(p + Vector3.right * e) - Distance(p - Vector3.right * e),
                Distance(p + Vector3.up * e) - Distance(p - Vector3.up * e),
                Distance(p + Vector3.forward * e) - Distance(p - Vector3.forward * e)).normalized;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override void Shape()
        {
            Vector3 s = transform.lossyScale;
            box = true;
            rot = transform.rotation;
            c = transform.position + rot * Vector3.Scale(center, s);
            half = Vector3.Scale(size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))) * 0.5f;
            r = half.magnitude;
        }
    }

    // Upright capsule of radius 0.5; Move stops on the first solid collider below it and reports it as ground.
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float height { get; set; } = 2f;
        public bool isGrounded { get; private set; }
        internal override void Shape()
        {
            Vector3 s = transform.lossyScale;
            box = false;
            c = transform.position + transform.rotation * Vector3.Scale(center, s);
            r = 0.5f * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            float h = Math.Max(0f, height * Math.Abs(s.y) * 0.5f - r);
            p1 = c - Vector3.up * h; p2 = c + Vector3.up * h;
        }

        /// <summary>
        /// Unity's Move returns CollisionFlags, but this one returns nothing. Sideways and upward
        /// motion is applied untouched, so walls and ceilings do not stop it, and there is no
        /// sliding, step offset or slope limit.
        /// </summary>
        public void Move(Vector3 motion)
        {
            const float skin = 0.08f;
            isGrounded = false;
            if (motion.y <= 0f)
            {
                Shape();
                Vector3 foot = p1 - Vector3.up * r;
                RaycastHit hit;
                if (PhysicsWorld.Cast(p1, Vector3.down, 0f, r + skin - motion.y, -1, true, this, out hit))
                {
                    // The capsule's bottom is snapped onto the hit point. With r 0.5 and motion.y
                    // -0.1, the probe from the lower sphere centre reaches 0.5 + 0.08 + 0.1 = 0.68
                    // down, and a hit 0.05 below the foot turns motion.y into -0.05.
                    motion.y = hit.point.y - foot.y;
                    isGrounded = true;
                }
            }
            transform.position += motion;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return PhysicsWorld.Cast(origin, direction, 0f, maxDistance, layerMask, false, null, out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return PhysicsWorld.Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, false, null, out hit);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var found = new List<Collider>();
            foreach (Collider col in PhysicsWorld.Colliders(layerMask))
                if (col.Distance(position) <= radius) found.Add(col);
            return found.ToArray();
        }

        // Colliders touched by the capsule p1-p2 swept along direction; those it starts in report distance 0.
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            direction = direction.normalized;
            // Unity sweeps the exact capsule, but here it is replaced by n spheres spread from
            // point1 to point2. There is one sphere per radius of length plus one, at most 33; for
            // example, a segment 2 long with radius 0.5 gives 5.
            int n = Math.Min(32, (int)Math.Ceiling((point2 - point1).magnitude / Math.Max(radius, 0.01f))) + 1;
            foreach (Collider col in PhysicsWorld.Colliders(layerMask))
            {
                RaycastHit best = new RaycastHit { distance = float.MaxValue };
                for (int i = 0; i < n; i++)
                {
                    Vector3 o = Vector3.Lerp(point1, point2, n == 1 ? 0f : i / (float)(n - 1));
                    RaycastHit h;
                    if (PhysicsWorld.Trace(col, o, direction, radius, maxDistance, out h) && h.distance < best.distance) best = h;
                }
                if (best.collider != null) hits.Add(best);
            }
            return hits.ToArray();
        }
    }

    internal static class PhysicsWorld
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static float SegmentDistance(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float l = ab.sqrMagnitude, t = l > 0f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / l) : 0f;
            return (p - (a + ab * t)).magnitude;
        }

        // Live colliders in the scene that queries see, with their world shapes brought up to date.
        internal static List<Collider> Colliders(int layerMask)
        {
            var list = new List<Collider>();
            foreach (Collider col in Object.FindObjectsOfType<Collider>())
                if (col.enabled && (layerMask & (1 << col.gameObject.layer)) != 0)
                {
                    col.Shape();
                    list.Add(col);
                }
            return list;
        }

        // Sphere tracing against one collider; a ray (radius 0) that starts inside does not hit it.
        internal static bool Trace(Collider col, Vector3 o, Vector3 dir, float radius, float max, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float t = 0f;
            for (int i = 0; i < 200 && t <= max; i++)
            {
                Vector3 p = o + dir * t;
                float d = col.Distance(p) - radius;
                if (d < 1e-3f)
                {
                    if (d < -1e-3f && t == 0f && radius == 0f) return false;
                    Vector3 n = col.Normal(p);
                    hit = new RaycastHit { point = p - n * (d + radius), distance = t, collider = col };
                    return true;
                }
                t += d;
            }
            return false;
        }

        internal static bool Cast(Vector3 o, Vector3 dir, float radius, float max, int mask, bool solidOnly, Collider self, out RaycastHit hit)
        {
            hit = new RaycastHit();
            dir = dir.normalized;
            bool any = false;
            foreach (Collider col in Colliders(mask))
            {
                RaycastHit h;
                if (solidOnly && col.isTrigger || self != null && Under(col.transform, self.transform)) continue;
                if (Trace(col, o, dir, radius, max, out h) && (!any || h.distance < hit.distance)) { hit = h; any = true; }
            }
            return any;
        }

        static bool Under(Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (t == root) return true;
            return false;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if ((a.c - b.c).magnitude > a.r + b.r + (a.p2 - a.p1).magnitude + (b.p2 - b.p1).magnitude) return false;
            if (a.box && b.box) return BoxesOverlap(a, b);
            if (!b.box) { Collider x = a; a = b; b = x; }
            int n = Math.Min(16, (int)Math.Ceiling((a.p2 - a.p1).magnitude / Math.Max(a.r, 0.01f))) + 1;
            for (int i = 0; i < n; i++)
                if (b.Distance(Vector3.Lerp(a.p1, a.p2, n == 1 ? 0f : i / (float)(n - 1))) <= a.r) return true;
            return false;
        }

        // Separating axes of two oriented boxes.
        static bool BoxesOverlap(Collider a, Collider b)
        {
            Vector3[] ax = { a.rot * Vector3.right, a.rot * Vector3.up, a.rot * Vector3.forward };
            Vector3[] bx = { b.rot * Vector3.right, b.rot * Vector3.up, b.rot * Vector3.forward };
            var axes = new List<Vector3>(ax);
            axes.AddRange(bx);
            foreach (Vector3 u in ax) foreach (Vector3 v in bx) { Vector3 w = Vector3.Cross(u, v); if (w.sqrMagnitude > 1e-8f) axes.Add(w.normalized); }
            Vector3 d = b.c - a.c;
            foreach (Vector3 l in axes)
            {
                float ra = a.half.x * Math.Abs(Vector3.Dot(ax[0], l)) + a.half.y * Math.Abs(Vector3.Dot(ax[1], l)) + a.half.z * Math.Abs(Vector3.Dot(ax[2], l));
                float rb = b.half.x * Math.Abs(Vector3.Dot(bx[0], l)) + b.half.y * Math.Abs(Vector3.Dot(bx[1], l)) + b.half.z * Math.Abs(Vector3.Dot(bx[2], l));
                if (Math.Abs(Vector3.Dot(d, l)) > ra + rb) return false;
            }
            return true;
        }

        // Once a frame: OnTriggerEnter/OnTriggerExit to both sides of pairs where one collider is a trigger
        // and one is a CharacterController. Pairs whose collider went away end silently.
        internal static void Step()
        {
            // Unlike Unity, no OnTriggerStay is ever sent here. A pair with no CharacterController
            // on either side raises nothing, even where Unity would send messages because of a
            // rigidbody.
            List<Collider> all = Colliders(-1);
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in all)
                if (a is CharacterController)
                    foreach (Collider b in all)
                        if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b))
                            now.Add(a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a));
            var events = new List<(string, Collider, Collider)>();
            foreach (var p in now) if (!touching.Contains(p)) events.Add(("OnTriggerEnter", p.Item1, p.Item2));
            foreach (var p in touching)
                if (!now.Contains(p) && all.Contains(p.Item1) && all.Contains(p.Item2)) events.Add(("OnTriggerExit", p.Item1, p.Item2));
            touching.Clear();
            touching.UnionWith(now);
            foreach (var (msg, a, b) in events)
            {
                if (a != null && b != null) a.gameObject.SendMessage(msg, b, SendMessageOptions.DontRequireReceiver);
                if (a != null && b != null) b.gameObject.SendMessage(msg, a, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
