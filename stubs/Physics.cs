// Stand-in for Unity's 2D physics (UnityEngine): colliders as axis-aligned boxes, rigid bodies moved
// by velocity and gravity and pushed out of solid colliders, the trigger and collision messages, and
// the ray and circle queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        Vector2 v;
        bool asleep;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints;
        public float gravityScale = 1;
        public float mass = 1;
        /// <summary>
        /// Nothing in this stub turns a body by angularVelocity, unlike Unity, which rotates a
        /// dynamic body by it each physics step.
        /// </summary>
        public float angularVelocity;
        public bool simulated = true;
        public Vector2 velocity { get => v; set { v = value; asleep = false; } }
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        /// <summary>
        /// The velocity changes at once in this stub, while Unity applies the force during the next
        /// physics step, so velocity read right after the call still shows the old value there.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
        public void Sleep() { v = Vector2.zero; angularVelocity = 0; asleep = true; }
        public bool IsSleeping() => asleep;

        internal void Move(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static || asleep) return;
            if (bodyType == RigidbodyType2D.Dynamic) v.y += Physics2D.gravity.y * gravityScale * dt;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
            transform.position += (Vector3)(v * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { var rb = t.gameObject.GetComponent<Rigidbody2D>(); if (rb != null) return rb; } return null; }
        }
        protected virtual Vector2 LocalSize => Vector2.one;
        protected virtual Vector2 LocalCenter => offset;
        /// <summary>
        /// Every collider here is the box of LocalSize, scaled by lossyScale around its centre,
        /// with its rotation ignored. This box alone drives contacts, push-out, raycasts and
        /// overlap queries, so circles, capsules and polygons act as their bounding boxes. Unity
        /// uses the real shape, rotated with the object.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = LocalSize;
                return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
        internal bool Active => enabled && !destroyed && gameObject.Live;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        protected override Vector2 LocalSize => size;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        protected override Vector2 LocalSize => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        protected override Vector2 LocalSize => Vector2.one * radius * 2;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        Vector2 Min => new Vector2(points.Min(p => p.x), points.Min(p => p.y));
        Vector2 Max => new Vector2(points.Max(p => p.x), points.Max(p => p.y));
        protected override Vector2 LocalSize => points.Length == 0 ? Vector2.zero : Max - Min;
        protected override Vector2 LocalCenter => offset + (points.Length == 0 ? Vector2.zero : (Min + Max) / 2);
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public Transform transform => collider?.transform;
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct Ray2D
    {
        public Vector2 origin, direction;
        public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public const int DefaultRaycastLayers = ~(1 << 2);
        const float Touch = 0.02f;
        static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Clear() => contacts.Clear();

        /// <summary>
        /// A collider switched off, deactivated or destroyed ends its contacts without Exit messages
        /// (callbacks on disable off), so switched on again it only meets what it overlaps then.
        /// </summary>
        internal static void Forget(Collider2D c)
        {
            foreach (var pair in contacts.Keys.Where(p => p.Item1 == (object)c || p.Item2 == (object)c).ToList()) contacts.Remove(pair);
        }

        static List<Collider2D> Colliders() =>
            World.objects.Where(g => g.Live).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Active).ToList();

        /// <summary>The fixed step: bodies move, solids push dynamic bodies out, then the contact messages.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var bodies = World.objects.Where(g => g.Live).SelectMany(g => g.components.OfType<Rigidbody2D>()).Where(b => !b.destroyed).ToList();
            foreach (Rigidbody2D rb in bodies) rb.Move(dt);
            List<Collider2D> all = Colliders();
            foreach (Rigidbody2D rb in bodies.Where(b => b.bodyType == RigidbodyType2D.Dynamic && b.simulated))
                foreach (Collider2D mine in all.Where(c => !c.isTrigger && c.attachedRigidbody == rb))
                    foreach (Collider2D other in all.Where(c => !c.isTrigger && c.attachedRigidbody != rb))
                        PushOut(rb, mine, other);
            Contacts(Colliders());
        }

        /// <summary>
        /// Only rb moves here, by the whole overlap along the shallower axis, and only its velocity
        /// toward the other collider is zeroed. Mass, bounce and friction play no part, while
        /// Unity's solver splits the correction between two dynamic bodies by mass and applies
        /// their physics materials.
        /// </summary>
        static void PushOut(Rigidbody2D rb, Collider2D mine, Collider2D other)
        {
            Bounds a = mine.bounds, b = other.bounds;
            if (!a.Intersects(b)) return;
            float dx = Math.Min(a.max.x - b.min.x, b.max.x - a.min.x);
            float dy = Math.Min(a.max.y - b.min.y, b.max.y - a.min.y);
            Vector2 v = rb.velocity;
            if (dx < dy)
            {
                float sign = a.center.x < b.center.x ? -1 : 1;
                rb.transform.position += new Vector3(sign * dx, 0, 0);
                if (v.x * sign < 0) v.x = 0;
            }
            else
            {
                float sign = a.center.y < b.center.y ? -1 : 1;
                rb.transform.position += new Vector3(0, sign * dy, 0);
                if (v.y * sign < 0) v.y = 0;
            }
            rb.velocity = v;
        }

        static bool Reports(Collider2D a, Collider2D b)
        {
            Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if (ra == null && rb == null || ra == rb) return false;
            if (a.isTrigger || b.isTrigger) return true;
            return ra?.bodyType == RigidbodyType2D.Dynamic || rb?.bodyType == RigidbodyType2D.Dynamic;
        }

        static bool Overlap(Bounds a, Bounds b, float margin) =>
            a.min.x < b.max.x + margin && a.max.x > b.min.x - margin && a.min.y < b.max.y + margin && a.max.y > b.min.y - margin;

        static void Contacts(List<Collider2D> all)
        {
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (Reports(a, b) && Overlap(a.bounds, b.bounds, trigger ? 0 : Touch)) now.Add((a, b));
                }
            foreach (var pair in now)
            {
                bool stay = contacts.ContainsKey(pair);
                contacts[pair] = true;
                Send(pair.Item1, pair.Item2, stay ? "Stay" : "Enter");
            }
            var current = new HashSet<(Collider2D, Collider2D)>(now);
            foreach (var pair in contacts.Keys.Where(p => !current.Contains(p)).ToList())
            {
                contacts.Remove(pair);
                Send(pair.Item1, pair.Item2, "Exit");
            }
        }

        static void Send(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                if (self.destroyed || !self.gameObject.Live) continue;
                object arg = trigger ? (object)other : new Collision2D { collider = other, otherCollider = self, contacts = new[] { Contact(self.bounds, other.bounds) } };
                string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
                Host.SendToObject(self.gameObject, message, arg);
                GameObject body = self.attachedRigidbody?.gameObject;
                if (body != null && body != self.gameObject && body.Live) Host.SendToObject(body, message, arg);
            }
        }

        /// <summary>Where the other collider touches this one; the normal points from it toward this one.</summary>
        static ContactPoint2D Contact(Bounds self, Bounds other)
        {
            float dx = Math.Min(self.max.x - other.min.x, other.max.x - self.min.x);
            float dy = Math.Min(self.max.y - other.min.y, other.max.y - self.min.y);
            float cx = (Math.Max(self.min.x, other.min.x) + Math.Min(self.max.x, other.max.x)) / 2;
            float cy = (Math.Max(self.min.y, other.min.y) + Math.Min(self.max.y, other.max.y)) / 2;
            if (dy <= dx)
            {
                bool above = other.center.y > self.center.y;
                return new ContactPoint2D { point = new Vector2(cx, above ? other.min.y : other.max.y), normal = above ? Vector2.down : Vector2.up };
            }
            bool right = other.center.x > self.center.x;
            return new ContactPoint2D { point = new Vector2(right ? other.min.x : other.max.x, cy), normal = right ? Vector2.left : Vector2.right };
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

        /// <summary>Every collider on the ray, nearest first; one that holds the origin is hit at distance 0.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            if (distance < 0) distance = 0;
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (b.Contains(origin)) { hits.Add(new RaycastHit2D { collider = c, point = origin, normal = -dir, distance = 0 }); continue; }
                float tMin = 0, tMax = distance;
                Vector2 normal = Vector2.zero;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                    float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
                    if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    Vector2 n = axis == 0 ? new Vector2(-Math.Sign(d), 0) : new Vector2(0, -Math.Sign(d));
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tMin) { tMin = t1; normal = n; }
                    tMax = Math.Min(tMax, t2);
                    miss = tMin > tMax;
                }
                if (!miss && normal != Vector2.zero)
                    hits.Add(new RaycastHit2D { collider = c, point = origin + dir * tMin, normal = normal, distance = tMin });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).Where(c =>
            {
                Bounds b = c.bounds;
                float nx = Math.Clamp(point.x, b.min.x, b.max.x), ny = Math.Clamp(point.y, b.min.y, b.max.y);
                return (new Vector2(nx, ny) - point).sqrMagnitude <= radius * radius;
            }).ToArray();
    }
}
