// Stand-in for the Unity engine's physics: box and sphere colliders with world bounds, rigidbodies
// moved by their velocities once a frame, trigger and collision messages for overlapping colliders
// (no collision response), and OverlapSphere / Linecast queries. Own code, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { VelocityChange = 2 }

    [Serializable]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody { get { return go.GetComponentInParent<Rigidbody>(); } }

        /// <summary>World-space axis-aligned box around the collider.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal virtual bool IsSphere(out Vector3 c, out float r) { c = default(Vector3); r = 0f; return false; }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }

        /// <summary>Distance from a point to the collider's shape (0 inside).</summary>
        internal float Distance(Vector3 p)
        {
            Vector3 c; float r;
            if (IsSphere(out c, out r)) return Mathf.Max(0f, Vector3.Distance(p, c) - r);
            Bounds b = bounds;
            // A box is measured by its world axis-aligned bounds, so a rotated box reaches further
            // at its corners here than in Unity, which uses the box's own oriented shape. This
            // holds for OverlapSphere and for sphere-box touching too.
            return Vector3.Distance(p, Vector3.Max(b.min, Vector3.Min(b.max, p)));
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                Quaternion q = t.rotation;
                Vector3 h = Abs(Vector3.Scale(size, t.lossyScale)) * 0.5f;
                Vector3 e = Abs(q * Vector3.right) * h.x + Abs(q * Vector3.up) * h.y + Abs(q * Vector3.forward) * h.z;
                return new Bounds(t.TransformPoint(center), e * 2f);
            }
        }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override bool IsSphere(out Vector3 c, out float r)
        {
            Vector3 s = Abs(transform.lossyScale);
            c = transform.TransformPoint(center);
            r = radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
            return true;
        }

        public override Bounds bounds { get { Vector3 c; float r; IsSphere(out c, out r); return new Bounds(c, Vector3.one * 2f * r); } }
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        /// <summary>Radians per second about the world axes.</summary>
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        /// <summary>Off unless the game turns it on: a space game.</summary>
        public bool useGravity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            // Mass, drag and angular drag are never applied, so velocity and angularVelocity keep
            // their values until the game changes them. In Unity the default angular drag slows a
            // spinning body.
            velocity += (useGravity ? Physics.gravity : Vector3.zero) * dt;
            Transform t = transform;
            t.position += velocity * dt;
            float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f) t.rotation = Quaternion.AngleAxis(angle, angularVelocity.normalized) * t.rotation;
        }
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal) : this() { this.point = point; this.normal = normal; }
        public Vector3 point { get; private set; }
        public Vector3 normal { get; private set; }
    }

    /// <summary>What OnCollisionEnter/Stay/Exit receive; the host can make one to send by hand.</summary>
    public class Collision
    {
        public Collision(Collider collider, ContactPoint[] contacts, Vector3 relativeVelocity = default(Vector3))
        {
            this.collider = collider;
            this.contacts = contacts ?? new ContactPoint[0];
            this.relativeVelocity = relativeVelocity;
        }

        public Collider collider { get; private set; }
        public ContactPoint[] contacts { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public sealed class Physics
    {
        public const int AllLayers = ~0;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // Pairs of colliders that touched at the last step (by instance id), trigger pairs flagged.
        static Dictionary<(int, int), (Collider a, Collider b, bool trigger)> _touching = new Dictionary<(int, int), (Collider, Collider, bool)>();

        static List<Collider> Live(int layerMask)
        {
            var list = new List<Collider>();
            foreach (Object o in Engine.SceneObjects(typeof(Collider), false))
                if (o is Collider c && c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0) list.Add(c);
            return list;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Live(layerMask).FindAll(c => c.Distance(position) <= radius).ToArray();
        }

        /// <summary>Whether any collider on the mask lies across the segment from start to end.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            foreach (Collider c in Live(layerMask)) if (Crosses(c, start, end)) return true;
            return false;
        }

        static bool Crosses(Collider c, Vector3 a, Vector3 b)
        {
            Vector3 center; float r;
            Vector3 d = b - a;
            if (c.IsSphere(out center, out r))
            {
                float t = d.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(center - a, d) / d.sqrMagnitude) : 0f;
                return Vector3.Distance(a + d * t, center) <= r;
            }
            Bounds bx = c.bounds;
            // A segment that starts inside the box keeps t0 = 0 and counts as crossing it. Unity's
            // Linecast does not report a collider that the line starts inside.
            float t0 = 0f, t1 = 1f;
            for (int i = 0; i < 3; i++)
            {
                float s = i == 0 ? a.x : i == 1 ? a.y : a.z, v = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? bx.min.x : i == 1 ? bx.min.y : bx.min.z, hi = i == 0 ? bx.max.x : i == 1 ? bx.max.y : bx.max.z;
                if (Mathf.Abs(v) < 1e-9f) { if (s < lo || s > hi) return false; continue; }
                float u0 = (lo - s) / v, u1 = (hi - s) / v;
                if (u0 > u1) { float w = u0; u0 = u1; u1 = w; }
                t0 = Mathf.Max(t0, u0); t1 = Mathf.Min(t1, u1);
                if (t0 > t1) return false;
            }
            return true;
        }

        static bool Touch(Collider a, Collider b)
        {
            Vector3 ca, cb; float ra, rb;
            bool sa = a.IsSphere(out ca, out ra), sb = b.IsSphere(out cb, out rb);
            if (sa && sb) return Vector3.Distance(ca, cb) <= ra + rb;
            if (sa) return b.Distance(ca) <= ra;
            if (sb) return a.Distance(cb) <= rb;
            return a.bounds.Intersects(b.bounds);
        }

        /// <summary>Called by the frame loop before Start/Update: moves the rigidbodies, then sends
        /// OnTriggerEnter/Stay/Exit (a trigger and a rigidbody involved) and OnCollisionEnter/Stay/Exit
        /// (solid colliders, one with a non-kinematic rigidbody) to both objects.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (Object o in Engine.SceneObjects(typeof(Rigidbody), false)) ((Rigidbody)o).Step(deltaTime);

            List<Collider> cols = Live(AllLayers);
            var bodies = cols.ConvertAll(c => c.attachedRigidbody);
            var now = new Dictionary<(int, int), (Collider, Collider, bool)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    Collider a = cols[i], b = cols[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    if (!Touch(a, b)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());
                    now[key] = (a, b, trigger);
                    string stage = _touching.ContainsKey(key) ? "Stay" : "Enter";
                    Notify(a, b, trigger, stage);
                }
            foreach (var kv in _touching)
                if (!now.ContainsKey(kv.Key)) Notify(kv.Value.a, kv.Value.b, kv.Value.trigger, "Exit");
            _touching = now;
        }

        static void Notify(Collider a, Collider b, bool trigger, string stage)
        {
            if (trigger)
            {
                if (a && b) { Engine.SendToObject(a.gameObject, "OnTrigger" + stage, b); Engine.SendToObject(b.gameObject, "OnTrigger" + stage, a); }
                return;
            }
            if (!a || !b) return;
            Bounds ba = a.bounds, bb = b.bounds;
            // Unity reports the contact points its solver finds. Here there is always a single
            // contact, at the middle of the two bounds' overlap, with its normal along the line
            // between the bounds' centres.
            Vector3 point = (Vector3.Max(ba.min, bb.min) + Vector3.Min(ba.max, bb.max)) * 0.5f;
            Vector3 normal = (ba.center - bb.center).normalized;
            Vector3 va = a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero;
            Vector3 vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero;
            var ca = new ContactPoint(point, normal);
            var cb = new ContactPoint(point, -normal);
            Engine.SendToObject(a.gameObject, "OnCollision" + stage, new Collision(b, new[] { ca }, va - vb));
            Engine.SendToObject(b.gameObject, "OnCollision" + stage, new Collision(a, new[] { cb }, vb - va));
        }

        static void ResetStatics() { _touching.Clear(); gravity = new Vector3(0f, -9.81f, 0f); }
    }
}
