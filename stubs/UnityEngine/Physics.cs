// Stand-in for the Unity engine: bodies that move by velocity and gravity, box colliders, contact
// messages once a frame and the two queries the game makes. There is no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;

        /// <summary>
        /// The mode is ignored, and every call adds force / mass to the velocity at once. Unity's
        /// ForceMode.Force scales by the step time, and VelocityChange ignores mass.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public abstract Bounds bounds { get; }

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
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => Bounds.Around(transform, center, size);
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public static class Physics
    {
        internal static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

        static List<Collider> Live() => Engine.All<Collider>().Where(c => c.enabled).ToList();

        internal static void Step()
        {
            foreach (Rigidbody rb in Engine.All<Rigidbody>().Where(rb => !rb.isKinematic))
            {
                if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
                rb.transform.position += rb.velocity * Time.deltaTime;
            }
            List<Collider> live = Live();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !a.bounds.Intersects(b.bounds)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    now[(a, b)] = trigger;
                    Notify(a, b, trigger, contacts.ContainsKey((a, b)) ? "Stay" : "Enter");
                }
            }
            foreach (var pair in contacts.Where(p => !now.ContainsKey(p.Key)))
            {
                // A pair that stops overlapping because a collider was disabled still gets an Exit
                // message here. Unity sends no exit message when a collider is disabled.
                if (pair.Key.Item1 != null && pair.Key.Item2 != null) Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
            }
            contacts = now;
        }

        // Each side hears of the other, on the collider's object and on its body's object.
        static void Notify(Collider a, Collider b, bool trigger, string phase)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                object arg = trigger ? other : new Collision { collider = other };
                string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
                Engine.SendToObject(self.gameObject, message, arg);
                Rigidbody body = self.attachedRigidbody;
                if (body != null && body.gameObject != self.gameObject) Engine.SendToObject(body.gameObject, message, arg);
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            Vector3 d = direction.normalized;
            foreach (Collider c in Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float near = 0, far = best;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = Axis(origin, axis), v = Axis(d, axis);
                    float lo = (Axis(b.min, axis) - o) / v, hi = (Axis(b.max, axis) - o) / v;
                    if (v == 0) (lo, hi) = Axis(b.min, axis) <= o && o <= Axis(b.max, axis) ? (float.MinValue, float.MaxValue) : (1, 0);
                    near = System.Math.Max(near, System.Math.Min(lo, hi));
                    far = System.Math.Min(far, System.Math.Max(lo, hi));
                }
                if (near <= far && near <= best)
                {
                    best = near;
                    hitInfo = new RaycastHit { point = origin + d * near, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 &&
                              Vector3.Distance(position, Closest(c.bounds, position)) <= radius).ToArray();

        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        static Vector3 Closest(Bounds b, Vector3 p) => new Vector3(
            System.Math.Clamp(p.x, b.min.x, b.max.x), System.Math.Clamp(p.y, b.min.y, b.max.y), System.Math.Clamp(p.z, b.min.z, b.max.z));
    }
}
