// Stand-in for the Unity engine (UnityEngine): 2-D colliders, rigidbodies, trigger callbacks and ray picking.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parentT)
                    if (t.go.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }
        internal bool Live { get { return on && !destroyed && go.activeInHierarchy; } }
        internal Vector2 Center
        {
            get { var p = transform.position; var s = transform.lossyScale; return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y); }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        internal Vector2 Half { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f); } }
    }

    public class Rigidbody2D : Component { }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { value = mask }; }
    }

    public static class Physics2D
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly Dictionary<(int, int), (Collider2D a, Collider2D b)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        // 2-D picking: the colliders on the mask's layers that contain the ray origin's (x, y), nearest z first.
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance, int layerMask)
        {
            // Only the origin's x and y are tested, and distance and direction are ignored in this
            // stub, while Unity casts along the ray up to distance.
            var p = new Vector2(ray.origin.x, ray.origin.y);
            colliders.RemoveAll(c => c.destroyed);
            return colliders.Where(c => c.Live && (layerMask & (1 << c.go.layer)) != 0 && Contains(c, p))
                .OrderBy(c => c.transform.position.z)
                .Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        static bool Contains(Collider2D c, Vector2 p)
        {
            var o = c.Center;
            if (c is CircleCollider2D k) { float dx = p.x - o.x, dy = p.y - o.y, r = k.WorldRadius; return dx * dx + dy * dy <= r * r; }
            // Boxes are axis-aligned here, and Center ignores rotation when placing the offset,
            // whereas Unity turns a BoxCollider2D and its offset with the transform's rotation.
            var h = ((BoxCollider2D)c).Half;
            return Math.Abs(p.x - o.x) <= h.x && Math.Abs(p.y - o.y) <= h.y;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is BoxCollider2D && b is CircleCollider2D) { var t = a; a = b; b = t; }
            Vector2 ca = a.Center, cb = b.Center;
            if (a is CircleCollider2D ka)
            {
                float ra = ka.WorldRadius;
                if (b is CircleCollider2D kb) { float r = ra + kb.WorldRadius, dx = ca.x - cb.x, dy = ca.y - cb.y; return dx * dx + dy * dy <= r * r; }
                var h = ((BoxCollider2D)b).Half;
                float nx = Math.Max(cb.x - h.x, Math.Min(ca.x, cb.x + h.x)) - ca.x, ny = Math.Max(cb.y - h.y, Math.Min(ca.y, cb.y + h.y)) - ca.y;
                return nx * nx + ny * ny <= ra * ra;
            }
            Vector2 ha = ((BoxCollider2D)a).Half, hb = ((BoxCollider2D)b).Half;
            return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y;
        }

        // One trigger step, after FixedUpdate: Enter for new overlaps, Stay for lasting ones, Exit for ended ones.
        internal static void Step()
        {
            colliders.RemoveAll(c => c.destroyed);
            var live = colliders.Where(c => c.Live).Select(c => (c, rb: c.attachedRigidbody)).ToList();
            var now = new List<(Collider2D, Collider2D, bool)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var (a, ra) = live[i];
                    var (b, rb) = live[j];
                    if (!(a.isTrigger || b.isTrigger) || (ra is null && rb is null) || a.go == b.go || (!(ra is null) && ra == (object)rb)) continue;
                    if (Overlap(a, b)) now.Add((a, b, touching.ContainsKey(Key(a, b))));
                }
            var keep = new HashSet<(int, int)>(now.Select(n => Key(n.Item1, n.Item2)));
            foreach (var k in touching.Keys.Where(k => !keep.Contains(k)).ToList()) Leave(k);
            foreach (var (a, b, stay) in now)
            {
                if (!a.Live || !b.Live) continue;
                if (!stay) touching[Key(a, b)] = (a, b);
                Notify(a, b, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
        }

        static (int, int) Key(Collider2D a, Collider2D b) { return a.id < b.id ? (a.id, b.id) : (b.id, a.id); }

        static void Notify(Collider2D a, Collider2D b, string message)
        {
            Send(a, b, message);
            Send(b, a, message);
        }
        static void Send(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed || !self.go.activeInHierarchy) return;
            var targets = new List<GameObject> { self.go };
            var rb = self.attachedRigidbody;
            if (!(rb is null) && rb.go != self.go) targets.Add(rb.go);
            foreach (var g in targets)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour m && !m.destroyed) Engine.Send(m, message, other);
        }

        static void Leave((int, int) key)
        {
            if (!touching.TryGetValue(key, out var p)) return;
            touching.Remove(key);
            Notify(p.a, p.b, "OnTriggerExit2D");
        }

        // A collider disabled, deactivated or destroyed: its overlaps end now.
        internal static void Leave(Collider2D c)
        {
            foreach (var k in touching.Keys.Where(k => k.Item1 == c.id || k.Item2 == c.id).ToList()) Leave(k);
        }

        internal static void Clear() { colliders.Clear(); touching.Clear(); }
    }
}
