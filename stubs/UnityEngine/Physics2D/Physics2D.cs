// Stand-in for UnityEngine.Physics2D: gravity, point queries and the 2D simulation run each fixed step
// (gravity on dynamic bodies until they rest on a collider, springs, trigger and collision callbacks between overlapping boxes).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // World units here are screen pixels (the canvas is laid out in pixels), so Unity's -9.81 units/s² is scaled by
        // 100 pixels per unit (Unity's default pixels per unit): with gravityScale 1 a dropped item falls 500 px in about 1 s.
        public static Vector2 gravity { get; set; } = new Vector2(0f, -981f);

        const float kContactOffset = 1f;   // Unity's default contact offset (0.01 unit) in pixels: bodies resting on a collider touch it
        const float kSkin = 1e-3f;         // penetration below this is not an overlap

        sealed class Shape { public Collider2D col; public Rigidbody2D rb; public int layer; public bool trigger; public readonly Vector2[] p = new Vector2[4]; public float x0, x1, y0, y1; }
        sealed class Contact { public long key; public Collider2D a, b; public Rigidbody2D ra, rb; public bool trigger; }

        static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
        static readonly List<Joint2D> s_Joints = new List<Joint2D>();
        static readonly Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();
        static readonly uint[] s_Ignore = new uint[32];

        static Physics2D()
        {
            Arm();
            EngineHost.OnReset(() => { s_Colliders.Clear(); s_Bodies.Clear(); s_Joints.Clear(); s_Contacts.Clear(); Arm(); });
        }
        static void Arm() { EngineLoop.physicsStep -= Step; EngineLoop.physicsStep += Step; }

        internal static void Register(Collider2D c) { s_Colliders.Add(c); }
        internal static void Register(Rigidbody2D b) { s_Bodies.Add(b); }
        internal static void Register(Joint2D j) { s_Joints.Add(j); }

        internal static void SetLayerCollision(int a, int b, bool collide)
        {
            if (a < 0 || a > 31 || b < 0 || b > 31) throw new ArgumentOutOfRangeException("layer");
            if (collide) { s_Ignore[a] &= ~(1u << b); s_Ignore[b] &= ~(1u << a); }
            else { s_Ignore[a] |= 1u << b; s_Ignore[b] |= 1u << a; }
        }
        static bool LayersCollide(int a, int b) { return (s_Ignore[a] & (1u << b)) == 0; }
        static int Layer(GameObject go) { int l = go.layer; return l < 0 || l > 31 ? 0 : l; }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) { return OverlapPointAll(point, layerMask).FirstOrDefault(); }
        // Colliders under the point in order of increasing z, as Unity returns them.
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return s_Colliders.Where(c => c.Participates && (layerMask & (1 << Layer(c.m_GameObject))) != 0 && c.OverlapPoint(point))
                .OrderBy(c => c.transform.position.z).ToArray();
        }

        // Colliders overlapping a box (centre, size, z rotation in degrees) in world space, in order of increasing z.
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            var q = new Shape();
            Quaternion r = Quaternion.Euler(0f, 0f, angle);
            Vector2 h = size * 0.5f;
            q.p[0] = point + (Vector2)(r * new Vector3(-h.x, -h.y, 0f));
            q.p[1] = point + (Vector2)(r * new Vector3(h.x, -h.y, 0f));
            q.p[2] = point + (Vector2)(r * new Vector3(h.x, h.y, 0f));
            q.p[3] = point + (Vector2)(r * new Vector3(-h.x, h.y, 0f));
            Bound(q);
            return Shapes().Where(s => (layerMask & (1 << s.layer)) != 0 && Overlaps(q, Vector2.zero, s, -kSkin))
                .Select(s => s.col).OrderBy(c => c.transform.position.z).ToArray();
        }

        internal static bool Contains(Vector2[] p, Vector2 pt)
        {
            bool neg = false, pos = false;
            for (int i = 0; i < 4; i++)
            {
                Vector2 e = p[(i + 1) & 3] - p[i], d = pt - p[i];
                float c = e.x * d.y - e.y * d.x;
                if (c < 0f) neg = true; else if (c > 0f) pos = true;
            }
            return !(neg && pos);
        }

        // Separating axis test of two parallelograms (boxes through any transform), `a` moved by `off`: they overlap unless
        // some axis shows a gap wider than `margin` (negative margin: they must sink into each other by that much).
        static bool Overlaps(Shape a, Vector2 off, Shape b, float margin)
        {
            if (a.x0 + off.x > b.x1 + margin || b.x0 > a.x1 + off.x + margin || a.y0 + off.y > b.y1 + margin || b.y0 > a.y1 + off.y + margin) return false;
            return !Separated(a.p, a.p, off, b.p, margin) && !Separated(b.p, a.p, off, b.p, margin);
        }
        static bool Separated(Vector2[] edges, Vector2[] a, Vector2 off, Vector2[] b, float margin)
        {
            for (int i = 0; i < 2; i++)
            {
                Vector2 e = edges[i + 1] - edges[i];
                float len = e.magnitude;
                if (len < 1e-6f) continue;
                Vector2 n = new Vector2(-e.y / len, e.x / len);
                Project(a, n, out float a0, out float a1);
                Project(b, n, out float b0, out float b1);
                float o = off.x * n.x + off.y * n.y;
                if (a0 + o > b1 + margin || b0 > a1 + o + margin) return true;
            }
            return false;
        }
        static void Project(Vector2[] p, Vector2 n, out float min, out float max)
        {
            min = float.MaxValue; max = float.MinValue;
            foreach (var v in p) { float d = v.x * n.x + v.y * n.y; if (d < min) min = d; if (d > max) max = d; }
        }

        static List<Shape> Shapes()
        {
            var list = new List<Shape>();
            foreach (var c in s_Colliders)
            {
                if (!c.Participates) continue;
                var s = new Shape { col = c, rb = c.attachedRigidbody, layer = Layer(c.m_GameObject), trigger = c.isTrigger };
                if (!c.GetCorners(s.p)) continue;
                Vector2 u = s.p[1] - s.p[0], v = s.p[3] - s.p[0];
                if (Mathf.Abs(u.x * v.y - u.y * v.x) < 1e-6f) continue;
                Bound(s);
                list.Add(s);
            }
            return list;
        }
        static void Bound(Shape s)
        {
            s.x0 = s.y0 = float.MaxValue; s.x1 = s.y1 = float.MinValue;
            foreach (var v in s.p) { s.x0 = Mathf.Min(s.x0, v.x); s.x1 = Mathf.Max(s.x1, v.x); s.y0 = Mathf.Min(s.y0, v.y); s.y1 = Mathf.Max(s.y1, v.y); }
        }

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            s_Bodies.RemoveAll(b => b.m_Destroyed);
            s_Joints.RemoveAll(j => j.m_Destroyed);
            foreach (var j in s_Joints.ToArray()) j.Apply(dt);
            var shapes = Shapes();
            bool moved = false;
            foreach (var rb in s_Bodies.ToArray())
            {
                if (!rb.Moves) continue;
                bool dynamic = rb.bodyType == RigidbodyType2D.Dynamic;
                if (dynamic)
                {
                    Vector2 v = rb.m_Velocity + gravity * (rb.gravityScale * dt);
                    if (rb.drag > 0f) v *= 1f / (1f + dt * rb.drag);
                    if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
                    if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
                    rb.m_Velocity = v;
                }
                Vector2 delta = rb.m_Velocity * dt;
                if (delta.x == 0f && delta.y == 0f) continue;
                // Other dynamic bodies stop this one here as walls do, whereas in Unity colliding
                // dynamic bodies push each other according to their mass.
                if (dynamic) delta = Sweep(rb, delta, shapes);
                if (delta.x == 0f && delta.y == 0f) continue;
                // Only the position changes, so bodies never turn here, whereas Unity's solver
                // also rotates them unless rotation is frozen.
                Move(rb, delta);
                foreach (var s in shapes)
                    if (ReferenceEquals(s.rb, rb)) { for (int i = 0; i < 4; i++) s.p[i] += delta; s.x0 += delta.x; s.x1 += delta.x; s.y0 += delta.y; s.y1 += delta.y; }
                moved = true;
            }
            UpdateContacts(moved ? Shapes() : shapes);
        }

        static void Move(Rigidbody2D rb, Vector2 delta)
        {
            var t = rb.transform;
            t.position = t.position + new Vector3(delta.x, delta.y, 0f);
        }
        // Moves a dynamic body outside the step (joints), respecting its frozen axes.
        internal static void Shift(Rigidbody2D rb, Vector2 delta)
        {
            if (rb.bodyType != RigidbodyType2D.Dynamic) return;
            if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) delta.x = 0f;
            if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) delta.y = 0f;
            if (delta.x != 0f || delta.y != 0f) Move(rb, delta);
        }

        // How far a dynamic body's solid colliders go along `delta` (x, then y) before they would sink into a solid collider
        // of another body or a static one; the velocity on a blocked axis becomes zero. Colliders it already overlaps do not block it.
        static Vector2 Sweep(Rigidbody2D rb, Vector2 delta, List<Shape> shapes)
        {
            var own = shapes.Where(s => ReferenceEquals(s.rb, rb) && !s.trigger).ToList();
            if (own.Count == 0) return delta;
            var pairs = new List<KeyValuePair<Shape, Shape>>();
            float ax = Mathf.Abs(delta.x), ay = Mathf.Abs(delta.y);
            foreach (var s in shapes)
            {
                if (s.trigger || ReferenceEquals(s.rb, rb)) continue;
                foreach (var o in own)
                {
                    if (!LayersCollide(o.layer, s.layer)) continue;
                    if (o.x0 - ax > s.x1 || s.x0 > o.x1 + ax || o.y0 - ay > s.y1 || s.y0 > o.y1 + ay) continue;
                    if (Overlaps(o, Vector2.zero, s, -kSkin)) continue;
                    pairs.Add(new KeyValuePair<Shape, Shape>(o, s));
                }
            }
            if (pairs.Count == 0) return delta;
            Vector2 done = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float d = delta[axis];
                if (d == 0f) continue;
                Vector2 dir = axis == 0 ? new Vector2(d, 0f) : new Vector2(0f, d);
                float thick = own.Min(o => axis == 0 ? o.x1 - o.x0 : o.y1 - o.y0);
                int n = Mathf.Clamp(Mathf.CeilToInt(Mathf.Abs(d) / Mathf.Max(thick, 1e-3f)), 1, 256);
                float lo = 0f, hi = -1f;
                for (int k = 1; k <= n && hi < 0f; k++)
                {
                    float f = (float)k / n;
                    if (Blocked(pairs, done + dir * f)) hi = f; else lo = f;
                }
                if (hi < 0f) { done += dir; continue; }
                for (int i = 0; i < 24; i++)
                {
                    float m = (lo + hi) * 0.5f;
                    if (Blocked(pairs, done + dir * m)) hi = m; else lo = m;
                }
                done += dir * lo;
                // The blocked axis loses all its velocity here, whereas Unity's solver applies the
                // bounciness and friction of the colliders' materials.
                var v = rb.m_Velocity; v[axis] = 0f; rb.m_Velocity = v;
            }
            return done;
        }
        static bool Blocked(List<KeyValuePair<Shape, Shape>> pairs, Vector2 off)
        {
            foreach (var p in pairs) if (Overlaps(p.Key, off, p.Value, -kSkin)) return true;
            return false;
        }

        // Pairs of overlapping colliders where at least one is on a moving (dynamic or kinematic) simulated body; a pair of
        // solid colliders needs a dynamic body. Enter, Stay and Exit as the set changes from one step to the next.
        static void UpdateContacts(List<Shape> shapes)
        {
            var found = new List<Contact>();
            var keys = new HashSet<long>();
            for (int i = 0; i < shapes.Count; i++)
            {
                var m = shapes[i];
                if (!Mover(m.rb)) continue;
                for (int j = 0; j < shapes.Count; j++)
                {
                    var s = shapes[j];
                    if (j == i || (j < i && Mover(s.rb)) || ReferenceEquals(s.rb, m.rb)) continue;
                    bool trigger = m.trigger || s.trigger;
                    if (!trigger && m.rb.bodyType != RigidbodyType2D.Dynamic && (s.rb == null || s.rb.bodyType != RigidbodyType2D.Dynamic)) continue;
                    if (!LayersCollide(m.layer, s.layer) || !Overlaps(m, Vector2.zero, s, trigger ? -kSkin : kContactOffset)) continue;
                    bool order = m.col.GetInstanceID() < s.col.GetInstanceID();
                    var c = order ? new Contact { a = m.col, ra = m.rb, b = s.col, rb = s.rb, trigger = trigger } : new Contact { a = s.col, ra = s.rb, b = m.col, rb = m.rb, trigger = trigger };
                    c.key = ((long)c.a.GetInstanceID() << 32) | (uint)c.b.GetInstanceID();
                    if (keys.Add(c.key)) found.Add(c);
                }
            }
            foreach (var old in s_Contacts.Values.ToArray())
                if (!keys.Contains(old.key) && s_Contacts.Remove(old.key)) Send(old, "Exit");
            foreach (var c in found)
            {
                if (!c.a.Participates || !c.b.Participates) continue;
                if (s_Contacts.TryGetValue(c.key, out var old))
                {
                    if (old.trigger == c.trigger) { Send(old, "Stay"); continue; }
                    s_Contacts.Remove(c.key); Send(old, "Exit");
                }
                s_Contacts[c.key] = c;
                Send(c, "Enter");
            }
        }
        static bool Mover(Rigidbody2D rb) { return rb != null && rb.bodyType != RigidbodyType2D.Static; }

        // A collider switched off, deactivated or destroyed, or a body no longer simulated: its contacts end now.
        internal static void DropContacts(Collider2D col, Rigidbody2D body)
        {
            foreach (var c in s_Contacts.Values.ToArray())
            {
                bool hit = col != null ? ReferenceEquals(c.a, col) || ReferenceEquals(c.b, col) : ReferenceEquals(c.ra, body) || ReferenceEquals(c.rb, body);
                if (hit && s_Contacts.Remove(c.key)) Send(c, "Exit");
            }
        }

        static void Send(Contact c, string phase)
        {
            string name = "On" + (c.trigger ? "Trigger" : "Collision") + phase + "2D";
            Deliver(c.a, c.ra, c.b, c.rb, name, c.trigger);
            Deliver(c.b, c.rb, c.a, c.ra, name, c.trigger);
        }
        // To the receiving collider's object and, when different, its rigidbody's object.
        static void Deliver(Collider2D self, Rigidbody2D selfRb, Collider2D other, Rigidbody2D otherRb, string name, bool trigger)
        {
            object arg = trigger ? (object)other : new Collision2D { m_Collider = other, m_OtherCollider = self, m_Rigidbody = otherRb, m_OtherRigidbody = selfRb };
            Tell(self.m_GameObject, name, arg);
            if (selfRb != null && !ReferenceEquals(selfRb.m_GameObject, self.m_GameObject)) Tell(selfRb.m_GameObject, name, arg);
        }
        static void Tell(GameObject go, string name, object arg)
        {
            if (go == null || go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed) EngineLoop.Message(mb, name, arg);
        }
    }
}
