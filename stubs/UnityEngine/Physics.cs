// A stand-in for the Unity engine: 2D bodies, colliders, contact messages and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask layerMask) { return layerMask.mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { mask = mask }; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float mass = 1f;

        /// <summary>A force, applied over one fixed step; a kinematic body takes none.</summary>
        public void AddForce(Vector2 force)
        {
            if (!isKinematic) velocity += force / mass * Engine.FixedStep;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal Vector2 center { get { return transform.TransformPoint(offset); } }

        internal float angle { get { return transform.rotation.eulerAngles.z * Mathf.Deg2Rad; } }

        internal Vector2 ToLocal(Vector2 world)
        {
            Vector2 d = world - center;
            float c = Mathf.Cos(-angle), s = Mathf.Sin(-angle);
            return new Vector2(d.x * c - d.y * s, d.x * s + d.y * c);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float worldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal Vector2 halfExtents
        {
            get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2f; }
        }

        internal Vector2[] corners
        {
            get
            {
                Vector2 h = halfExtents, c = center;
                float cos = Mathf.Cos(angle), sin = Mathf.Sin(angle);
                Vector2 ax = new Vector2(cos, sin) * h.x, ay = new Vector2(-sin, cos) * h.y;
                return new[] { c + ax + ay, c - ax + ay, c - ax - ay, c + ax - ay };
            }
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }

        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public float distance;
        public Vector2 point;
        public Collider2D collider;

        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        class Contact
        {
            public Collider2D a, b;
            public bool trigger;
        }

        static readonly Dictionary<KeyValuePair<Collider2D, Collider2D>, Contact> contacts = new Dictionary<KeyValuePair<Collider2D, Collider2D>, Contact>();

        static readonly HashSet<int> ignoredLayerPairs = new HashSet<int>();

        internal static void Reset()
        {
            contacts.Clear();
            ignoredLayerPairs.Clear();
        }

        /// <summary>Host: the project's layer collision matrix; two layers set apart never touch.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            int pair = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
            if (ignore) ignoredLayerPairs.Add(pair); else ignoredLayerPairs.Remove(pair);
        }

        static bool LayersTouch(GameObject a, GameObject b)
        {
            return !ignoredLayerPairs.Contains(Math.Min(a.layer, b.layer) * 32 + Math.Max(a.layer, b.layer));
        }

        static List<Collider2D> Colliders()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
        }

        /// <summary>One physics step: bodies move by their velocity, then contacts are found and messages sent.</summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Bodies only move by their velocity here, with no gravity and no separation of
                // contacts, whereas Unity's dynamic bodies fall by gravityScale and are pushed out
                // of the colliders they hit.
                body.transform.position += (Vector3)(body.velocity * dt);
                if (body.angularVelocity != 0f)
                    body.transform.rotation = Quaternion.AngleAxis(body.angularVelocity * dt, Vector3.forward) * body.transform.rotation;
            }

            List<Collider2D> colliders = Colliders();
            var touching = new List<Contact>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if ((bodyA == null && bodyB == null) || bodyA == bodyB || !LayersTouch(a.gameObject, b.gameObject)) continue;
                    if (Overlap(a, b)) touching.Add(new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger });
                }
            }

            var now = new Dictionary<KeyValuePair<Collider2D, Collider2D>, Contact>();
            foreach (Contact contact in touching) now[new KeyValuePair<Collider2D, Collider2D>(contact.a, contact.b)] = contact;
            foreach (var ended in contacts.Where(c => !now.ContainsKey(c.Key)).ToList())
                Send(ended.Value, "Exit");
            foreach (var current in now)
                Send(current.Value, contacts.ContainsKey(current.Key) ? "Stay" : "Enter");
            contacts.Clear();
            foreach (var current in now) contacts[current.Key] = current.Value;
        }

        static void Send(Contact contact, string phase)
        {
            string message = (contact.trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            SendTo(contact.a, contact.b, message, contact.trigger);
            SendTo(contact.b, contact.a, message, contact.trigger);
        }

        static void SendTo(Collider2D self, Collider2D other, string message, bool trigger)
        {
            if (self.destroyed) return;
            // This Collision2D carries only the other collider; Unity's also gives contact points
            // and the relative velocity.
            object argument = trigger ? (object)other : new Collision2D(other);
            Engine.SendToObject(self.gameObject, message, argument);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.SendToObject(body.gameObject, message, argument);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            var circleA = a as CircleCollider2D;
            var circleB = b as CircleCollider2D;
            if (circleA != null && circleB != null)
            {
                float r = circleA.worldRadius + circleB.worldRadius;
                return (circleA.center - circleB.center).magnitude < r;
            }
            if (circleA != null) return CircleBox(circleA, (BoxCollider2D)b);
            if (circleB != null) return CircleBox(circleB, (BoxCollider2D)a);
            return BoxBox((BoxCollider2D)a, (BoxCollider2D)b);
        }

        static bool CircleBox(CircleCollider2D circle, BoxCollider2D box)
        {
            Vector2 local = box.ToLocal(circle.center), h = box.halfExtents;
            var closest = new Vector2(Math.Max(-h.x, Math.Min(h.x, local.x)), Math.Max(-h.y, Math.Min(h.y, local.y)));
            return (local - closest).magnitude < circle.worldRadius;
        }

        static bool BoxBox(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2[] ca = a.corners, cb = b.corners;
            foreach (Vector2[] shape in new[] { ca, cb })
            {
                for (int i = 0; i < 2; i++)
                {
                    Vector2 edge = shape[i + 1] - shape[i];
                    var axis = new Vector2(-edge.y, edge.x);
                    float minA = ca.Min(p => Dot(p, axis)), maxA = ca.Max(p => Dot(p, axis));
                    float minB = cb.Min(p => Dot(p, axis)), maxB = cb.Max(p => Dot(p, axis));
                    if (maxA <= minB || maxB <= minA) return false;
                }
            }
            return true;
        }

        static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }

        /// <summary>The nearest collider on a layer in the mask along the ray; one that holds the origin is hit at 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var nearest = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero) return nearest;
            foreach (Collider2D c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float t = c is CircleCollider2D ? RayCircle((CircleCollider2D)c, origin, dir) : RayBox((BoxCollider2D)c, origin, dir);
                if (t >= 0f && t <= distance && (nearest.collider == null || t < nearest.distance))
                    nearest = new RaycastHit2D { collider = c, distance = t, point = origin + dir * t };
            }
            return nearest;
        }

        static float RayCircle(CircleCollider2D c, Vector2 origin, Vector2 dir)
        {
            Vector2 m = origin - c.center;
            float r = c.worldRadius, b = Dot(m, dir), q = Dot(m, m) - r * r;
            if (q <= 0f) return 0f;
            float disc = b * b - q;
            if (b > 0f || disc < 0f) return -1f;
            return -b - Mathf.Sqrt(disc);
        }

        static float RayBox(BoxCollider2D box, Vector2 origin, Vector2 dir)
        {
            Vector2 o = box.ToLocal(origin), h = box.halfExtents;
            Vector2 d = box.ToLocal(box.center + dir) - box.ToLocal(box.center);
            if (Math.Abs(o.x) <= h.x && Math.Abs(o.y) <= h.y) return 0f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y }, ds = { d.x, d.y }, hs = { h.x, h.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (Math.Abs(os[i]) > hs[i]) return -1f;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && far >= 0f ? near : -1f;
        }
    }
}
