// Part of the stand-in engine (stubs/UnityEngine): plain physics. Every collider is a box around
// its object's position, turned with the object; bodies fall, take forces and drag, are pushed out
// of solid colliders and do not spin.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicMaterial
    {
        public float staticFriction, dynamicFriction, bounciness;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>
        /// This stub never reads it: contacts use the fixed Friction and nothing bounces, whereas
        /// Unity combines both colliders' material friction and bounciness.
        /// </summary>
        public PhysicMaterial material;

        /// <summary>
        /// The box's full size along the object's own axes: every collider is a box here.
        /// </summary>
        public Vector3 size = Vector3.one;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal bool live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
    }

    /// <summary>
    /// Only a box of size here, with no radius, height or direction, unlike Unity's CapsuleCollider
    /// with its rounded ends.
    /// </summary>
    public class CapsuleCollider : Collider
    {
    }

    /// <summary>
    /// No mesh is read, so this is the same box, whereas Unity's MeshCollider takes the shape of
    /// its mesh.
    /// </summary>
    public class MeshCollider : Collider
    {
    }

    /// <summary>
    /// Only two modes here; Unity also has Acceleration and VelocityChange.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public float mass = 1f, drag, angularDrag = 0.05f;
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        internal Vector3 force, impulse;

        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation;
            set => constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation;
        }

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse)
            {
                impulse += f;
            }
            else
            {
                force += f;
            }
        }

        /// <summary>
        /// Bodies do not spin here, so this is a force at the centre.
        /// </summary>
        public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(f, mode);

        /// <summary>
        /// Moves the transform at once, whereas Unity's MovePosition takes the body there during
        /// the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;

        internal Vector3 Free(Vector3 v) => new Vector3(
            (constraints & RigidbodyConstraints.FreezePositionX) != 0 ? 0 : v.x,
            (constraints & RigidbodyConstraints.FreezePositionY) != 0 ? 0 : v.y,
            (constraints & RigidbodyConstraints.FreezePositionZ) != 0 ? 0 : v.z);
    }

    /// <summary>
    /// Carries only the other object and collider; Unity's Collision also gives contact points,
    /// impulse and relative velocity.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;

        /// <summary>
        /// The hit body's transform, or the collider's where it has no body.
        /// </summary>
        public Transform transform => collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float ContactGap = 0.01f, Friction = 0.6f;
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add((a, b));
                ignored.Add((b, a));
            }
            else
            {
                ignored.Remove((a, b));
                ignored.Remove((b, a));
            }
        }

        /// <summary>
        /// Nothing to do here: transforms and colliders are never apart.
        /// </summary>
        public static void SyncTransforms()
        {
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>
        /// Every box the ray enters within maxDistance, nearest first; a box that holds the origin is
        /// not hit.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (Collider c in Live())
            {
                Quaternion inv = Quaternion.Inverse(c.transform.rotation);
                Vector3 o = inv * (origin - c.transform.position), d = inv * dir, h = c.size / 2;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int axis = 0;
                bool inside = true, miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    inside &= Math.Abs(o[i]) <= h[i];
                    if (Math.Abs(d[i]) < 1e-8f)
                    {
                        miss = Math.Abs(o[i]) > h[i];
                        continue;
                    }
                    float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        axis = i;
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (miss || inside || near < 0 || near > far || near > maxDistance)
                {
                    continue;
                }
                Vector3 n = axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
                hits.Add(new RaycastHit
                {
                    point = origin + dir * near,
                    normal = c.transform.rotation * (d[axis] > 0 ? -n : n),
                    distance = near,
                    collider = c
                });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            foreach (Collider c in Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 p = Quaternion.Inverse(c.transform.rotation) * (position - c.transform.position), h = c.size / 2;
                var closest = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
                if ((p - closest).magnitude <= radius)
                {
                    return true;
                }
            }
            return false;
        }

        static IEnumerable<Collider> Live() =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.live).ToList();

        static Vector3 Axis(Collider c, int i) => c.transform.rotation * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward);

        static float Reach(Collider c, Vector3 l) =>
            c.size.x / 2 * Math.Abs(Vector3.Dot(Axis(c, 0), l)) + c.size.y / 2 * Math.Abs(Vector3.Dot(Axis(c, 1), l)) + c.size.z / 2 * Math.Abs(Vector3.Dot(Axis(c, 2), l));

        /// <summary>
        /// How deep the boxes overlap along their shallowest face axis (below zero: the gap), and the
        /// axis that pushes a out of b.
        /// </summary>
        static float Overlap(Collider a, Collider b, out Vector3 push)
        {
            float best = float.MaxValue;
            push = Vector3.up;
            Vector3 d = a.transform.position - b.transform.position;
            for (int k = 0; k < 6; k++)
            {
                Vector3 l = Axis(k < 3 ? a : b, k % 3);
                float depth = Reach(a, l) + Reach(b, l) - Math.Abs(Vector3.Dot(d, l));
                if (depth < best)
                {
                    best = depth;
                    push = Vector3.Dot(d, l) < 0 ? -l : l;
                }
            }
            return best;
        }

        internal static void Reset()
        {
            ignored.Clear();
            contacts.Clear();
        }

        /// <summary>
        /// Moves the bodies, pushes them out of solid colliders, then sends the contact messages.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Collider> live = Live().ToList();
            foreach (Rigidbody rb in GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList())
            {
                Vector3 v = rb.velocity;
                if (!rb.isKinematic)
                {
                    v += (rb.useGravity ? gravity : Vector3.zero) * dt + (rb.force * dt + rb.impulse) / rb.mass;
                    v = rb.Free(v * Mathf.Clamp01(1 - rb.drag * dt));
                    rb.transform.position += v * dt;
                    foreach (Collider c in live.Where(c => !c.isTrigger && c.attachedRigidbody == rb))
                    {
                        foreach (Collider o in live.Where(o => !o.isTrigger && o.attachedRigidbody != rb && !ignored.Contains((c, o))))
                        {
                            float depth = Overlap(c, o, out Vector3 push);
                            if (depth > 0)
                            {
                                rb.transform.position += rb.Free(push * depth);
                                float into = Vector3.Dot(v, push);
                                if (into < 0)
                                {
                                    // the speed into it stops, and friction takes as much off the slide
                                    v -= push * into;
                                    Vector3 slide = v - push * Vector3.Dot(v, push);
                                    v -= slide.magnitude > 0 ? slide * Mathf.Min(1, Friction * -into / slide.magnitude) : Vector3.zero;
                                }
                            }
                        }
                    }
                    rb.velocity = v;
                }
                rb.force = rb.impulse = Vector3.zero;
            }

            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // collisions need a moving body, triggers any body
                    bool moving = trigger ? ra != null || rb != null : (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
                    if (moving && ra != rb && !ignored.Contains((a, b)) && Overlap(a, b, out _) > -ContactGap)
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var pair in now)
            {
                Send(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            }
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList())
            {
                Send(pair, "Exit");
            }
            contacts = now;
        }

        static void Send((Collider a, Collider b) pair, string phase)
        {
            if (pair.a.isTrigger || pair.b.isTrigger)
            {
                foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                {
                    Deliver(self.gameObject, "OnTrigger" + phase, other);
                    GameObject body = self.attachedRigidbody?.gameObject;
                    if (body != null && body != self.gameObject)
                    {
                        Deliver(body, "OnTrigger" + phase, other);
                    }
                }
                return;
            }
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                var collision = new Collision { gameObject = other.attachedRigidbody?.gameObject ?? other.gameObject, collider = other };
                Deliver(self.attachedRigidbody?.gameObject ?? self.gameObject, "OnCollision" + phase, collision);
            }
        }

        static void Deliver(GameObject target, string message, object value)
        {
            if (target.activeInHierarchy)
            {
                target.SendMessage(message, value);
            }
        }
    }
}
