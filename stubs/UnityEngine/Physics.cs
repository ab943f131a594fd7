// Stand-in for Unity's Physics, Collider, BoxCollider, Rigidbody, Collision, RaycastHit, Camera (not the real engine): plain boxes and a pinhole camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(center);
                var b = new Bounds { min = c, max = c };
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
                return b;
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        /// <summary>
        /// Internal here, so game scripts can neither read nor set it, while in Unity velocity is a
        /// public read-write property.
        /// </summary>
        internal Vector3 velocity;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider?.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();
        const float Eps = 1e-4f;

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            touching.Clear();
        }

        static List<Collider> Colliders() =>
            Engine.ActiveObjects().SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToList();

        static bool Overlap(Bounds a, Bounds b, float eps) =>
            a.min.x <= b.max.x + eps && a.max.x >= b.min.x - eps && a.min.y <= b.max.y + eps && a.max.y >= b.min.y - eps
            && a.min.z <= b.max.z + eps && a.max.z >= b.min.z - eps;

        /// <summary>
        /// Each call makes one step of gravity and movement, with no bounce, friction or mass. A
        /// body that hits a solid box on an axis is pushed out, and that axis of its velocity
        /// becomes 0. Only OnCollisionEnter and OnTriggerEnter are sent, while Unity also sends the
        /// Stay and Exit messages.
        /// </summary>
        internal static void Step()
        {
            List<Collider> all = Colliders();
            var body = all.ToDictionary(c => c, c => c.attachedRigidbody);
            float dt = Time.deltaTime;
            foreach (Rigidbody rb in body.Values.Where(r => r != null && !r.isKinematic).Distinct().ToList())
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                if (rb.velocity == Vector3.zero) continue;
                Collider[] own = all.Where(c => !c.isTrigger && body[c] == rb).ToArray();
                Bounds[] solid = all.Where(c => !c.isTrigger && body[c] != rb).Select(c => c.bounds).ToArray();
                Vector3 v = rb.velocity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float d = v[axis] * dt, push = 0;
                    if (d == 0) continue;
                    Vector3 p = rb.transform.position;
                    p[axis] += d;
                    rb.transform.position = p;
                    foreach (Collider o in own)
                    {
                        Bounds a = o.bounds;
                        foreach (Bounds b in solid)
                        {
                            if (!Overlap(a, b, -Eps)) continue;
                            float need = d < 0 ? b.max[axis] - a.min[axis] : b.min[axis] - a.max[axis];
                            if (Math.Abs(need) > Math.Abs(push)) push = need;
                        }
                    }
                    if (push == 0) continue;
                    p[axis] += push;
                    rb.transform.position = p;
                    v[axis] = 0;
                }
                rb.velocity = v;
            }
            var now = new HashSet<(int, int)>();
            var begun = new List<(Collider, Collider)>();
            Bounds[] boxes = all.Select(c => c.bounds).ToArray();
            for (int i = 0; i < all.Count; i++)
                for (int k = i + 1; k < all.Count; k++)
                {
                    Collider a = all[i], b = all[k];
                    // Pairs in which neither collider has a Rigidbody still count here, so two
                    // overlapping static boxes get Enter messages. Unity sends collision and
                    // trigger messages only when at least one side has a Rigidbody.
                    if (body[a] != null && body[a] == body[b] || !Overlap(boxes[i], boxes[k], Eps)) continue;
                    now.Add((a.id, b.id));
                    if (!touching.Contains((a.id, b.id))) begun.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in begun)
            {
                Send(a, b);
                Send(b, a);
            }
        }

        static void Send(Collider self, Collider other)
        {
            if (self.destroyed || other.destroyed) return;
            bool trigger = self.isTrigger || other.isTrigger;
            object arg = trigger ? other : new Collision { collider = other };
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject g in targets)
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
                    if (!m.destroyed && g.activeInHierarchy) Engine.Call(m, trigger ? "OnTriggerEnter" : "OnCollisionEnter", arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                if (!b.IntersectRay(ray, out float dist) || dist > best) continue;
                best = dist;
                hitInfo = new RaycastHit { collider = c };
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        /// <summary>
        /// The near plane and aspect are fixed here, while in Unity both are Camera properties and
        /// the aspect follows the screen or target size by default.
        /// </summary>
        const float nearClipPlane = 0.3f, aspect = 1920f / 1080;

        public static Camera main => Engine.ActiveObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>())
            .FirstOrDefault(c => c != null && c.enabled);

        float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        Vector3 ViewDir(Vector3 screen) =>
            new Vector3((2 * screen.x / Screen.width - 1) * TanHalf * aspect, (2 * screen.y / Screen.height - 1) * TanHalf, 1);

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 d = transform.rotation * ViewDir(position);
            return new Ray(transform.position + d * nearClipPlane, d);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * (ViewDir(position) * position.z);
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(c.z) < 1e-6f) return new Vector3(0, 0, c.z);
            return new Vector3((c.x / (c.z * TanHalf * aspect) + 1) / 2 * Screen.width, (c.y / (c.z * TanHalf) + 1) / 2 * Screen.height, c.z);
        }
    }
}
