// Stand-in for UnityEngine's 2D physics, kept plain: bodies fall and move by their velocity each fixed step; circle and
// axis-aligned box colliders that overlap get trigger or collision messages; dynamic bodies are pushed out of solids.
using System;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float gravityScale = 1f;
        public float mass = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);

        /// <summary>
        /// Torque is divided by mass here, unlike Unity, which divides by the body's rotational
        /// inertia.
        /// </summary>
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) =>
            angularVelocity += torque / mass * 57.29578f * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        static int made;
        internal readonly int id = ++made; // orders each pair the same way every step
        internal Vector2 center;
        internal float left;
        internal Rigidbody2D body;

        internal Rigidbody2D AttachedBody()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                var b = t.gameObject.GetComponent<Rigidbody2D>();
                if (b != null) return b;
            }
            return null;
        }

        internal virtual void Place() => center = transform.TransformPoint(offset);
        // How far the shape reaches from its centre along the unit direction n.
        internal virtual float Reach(Vector2 n) => 0;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float r;

        internal override void Place()
        {
            base.Place();
            Vector3 s = transform.lossyScale;
            r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }

        internal override float Reach(Vector2 n) => r;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 half;

        internal override void Place()
        {
            base.Place();
            Vector3 s = transform.lossyScale;
            // Half sizes ignore the transform's rotation, so a box always stays axis-aligned,
            // unlike Unity's BoxCollider2D, which turns with its object.
            half = new Vector2(size.x * Mathf.Abs(s.x) / 2, size.y * Mathf.Abs(s.y) / 2);
        }

        internal override float Reach(Vector2 n) => Mathf.Abs(n.x) * half.x + Mathf.Abs(n.y) * half.y;
    }

    public class Collision2D
    {
        internal Rigidbody2D body;
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => body != null ? body.gameObject : collider.gameObject;
    }

    public static class Physics2D
    {
        internal static readonly bool[,] ignored = new bool[32, 32];
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        internal static void Clear()
        {
            Array.Clear(ignored);
            contacts.Clear();
        }

        static bool Live(Collider2D c) => !c.destroyed && c.isEnabled && c.gameObject.activeInHierarchy;

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return (ca.center - cb.center).sqrMagnitude < (ca.r + cb.r) * (ca.r + cb.r);
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
                return Mathf.Abs(ba.center.x - bb.center.x) < ba.half.x + bb.half.x
                    && Mathf.Abs(ba.center.y - bb.center.y) < ba.half.y + bb.half.y;
            var c = a as CircleCollider2D ?? b as CircleCollider2D;
            var box = a as BoxCollider2D ?? b as BoxCollider2D;
            if (c == null || box == null) return false;
            var near = new Vector2(Mathf.Clamp(c.center.x, box.center.x - box.half.x, box.center.x + box.half.x),
                                   Mathf.Clamp(c.center.y, box.center.y - box.half.y, box.center.y + box.half.y));
            return (c.center - near).sqrMagnitude < c.r * c.r;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D b in Engine.bodies.ToArray())
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                // Gravity is fixed at -9.81 along y here, unlike Unity, where Physics2D.gravity
                // can be changed.
                if (!b.isKinematic) b.velocity += new Vector2(0, -9.81f * b.gravityScale * dt);
                if (b.velocity.x != 0 || b.velocity.y != 0) b.transform.position += (Vector3)(b.velocity * dt);
                if (b.angularVelocity != 0) b.transform.Rotate(0, 0, b.angularVelocity * dt);
            }

            var live = Engine.colliders.FindAll(Live);
            foreach (Collider2D c in live)
            {
                c.body = c.AttachedBody();
                c.Place();
                c.left = c.center.x - c.Reach(Vector2.right);
            }
            live.Sort((p, q) => p.left.CompareTo(q.left)); // sweep along x: only pairs whose x spans meet are tested
            var found = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                float right = live[i].center.x + live[i].Reach(Vector2.right);
                for (int j = i + 1; j < live.Count && live[j].left <= right; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (a.id > b.id) (a, b) = (b, a);
                    if (a.body == null && b.body == null || a.body == b.body) continue;
                    if (ignored[a.gameObject.layer & 31, b.gameObject.layer & 31] || !Overlap(a, b)) continue;
                    found.Add((a, b));
                    if (!a.isTrigger && !b.isTrigger) PushOut(a, b);
                }
            }

            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            foreach (var pair in found)
            {
                (Collider2D a, Collider2D b) = pair;
                if (!Live(a) || !Live(b)) continue; // switched off by an earlier message of this step
                bool trigger = a.isTrigger || b.isTrigger;
                now[pair] = trigger;
                // No OnCollisionStay2D is ever sent, unlike Unity. Pairs with no dynamic body,
                // such as kinematic against static, still get collision messages, unlike Unity's
                // default settings.
                if (!contacts.ContainsKey(pair)) Send(a, b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger);
                else if (trigger) Send(a, b, "OnTriggerStay2D", true);
            }
            foreach (var kv in contacts)
            {
                if (!now.ContainsKey(kv.Key)) Send(kv.Key.Item1, kv.Key.Item2, kv.Value ? "OnTriggerExit2D" : "OnCollisionExit2D", kv.Value);
            }
            contacts = now;
        }

        // A dynamic body is moved out along the line between the centres and loses its speed towards the other.
        static void PushOut(Collider2D a, Collider2D b)
        {
            bool da = a.body != null && !a.body.isKinematic, db = b.body != null && !b.body.isKinematic;
            if (!da && !db) return;
            var box = b as BoxCollider2D ?? a as BoxCollider2D;
            var circle = a as CircleCollider2D ?? b as CircleCollider2D;
            Vector2 d = a.center - b.center;
            if (box != null && circle != null)
            {
                // circle against box: along the line from the box's nearest point to the circle's centre
                Vector2 near = new Vector2(Mathf.Clamp(circle.center.x, box.center.x - box.half.x, box.center.x + box.half.x),
                                           Mathf.Clamp(circle.center.y, box.center.y - box.half.y, box.center.y + box.half.y));
                d = circle == a ? a.center - near : near - b.center;
            }
            float dist = d.magnitude;
            Vector2 n = dist > 1e-6f ? d / dist : Vector2.up;
            float depth = box != null && circle != null ? circle.r - dist : a.Reach(n) + b.Reach(n) - dist;
            if (depth <= 0) return;
            if (da) Push(a, n, db ? depth / 2 : depth);
            if (db) Push(b, -n, da ? depth / 2 : depth);
        }

        static void Push(Collider2D c, Vector2 n, float depth)
        {
            c.body.transform.position += (Vector3)(n * depth);
            c.center += n * depth;
            float vn = Vector2.Dot(c.body.velocity, n);
            if (vn < 0) c.body.velocity -= n * vn;
        }

        // Messages go to each collider's object and to its body's object (once each), carrying the other side.
        static void Send(Collider2D a, Collider2D b, string message, bool trigger)
        {
            Deliver(a, b, message, trigger);
            Deliver(b, a, message, trigger);
        }

        static void Deliver(Collider2D self, Collider2D other, string message, bool trigger)
        {
            object arg = trigger ? other : new Collision2D { collider = other, body = other.body };
            GameObject g1 = self.gameObject, g2 = self.body != null ? self.body.gameObject : null;
            Engine.SendAll(g1, message, arg);
            if (g2 != null && g2 != g1) Engine.SendAll(g2, message, arg);
        }
    }
}
