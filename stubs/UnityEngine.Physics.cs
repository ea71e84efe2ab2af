// Plain stand-in for the Unity engine: colliders as axis-aligned bounds, raycasts and overlaps,
// trigger and collision messages, Rigidbody (no gravity, no collision response) and a
// straight-line NavMeshAgent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { Ignore }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;

        internal virtual Vector3 Size => Vector3.zero;

        /// <summary>The box around the collider as the object's rotation turns it.</summary>
        public Bounds bounds
        {
            get
            {
                Quaternion q = transform.rotation;
                Vector3 e = Size / 2, s = Vector3.zero;
                foreach (Vector3 axis in new[] { new Vector3(e.x, 0, 0), new Vector3(0, e.y, 0), new Vector3(0, 0, e.z) })
                {
                    Vector3 r = q * axis;
                    s += new Vector3(Mathf.Abs(r.x), Mathf.Abs(r.y), Mathf.Abs(r.z));
                }
                // The box ignores the transform's scale; Unity's collider bounds grow with it.
                return new Bounds(transform.position + q * center, s * 2);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size => size;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        /// <summary>
        /// A capsule counts as an upright box here, with its ends squared off; Unity's capsule has
        /// round ends and can also lie along x or z.
        /// </summary>
        internal override Vector3 Size => new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction q) =>
            Engine.Live<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore));

        /// <summary>A collider that holds the ray's start is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d.magnitude == 0) return false;
            foreach (Collider c in Colliders(layerMask, queryTriggerInteraction))
            {
                // Rays meet the world-aligned box around the collider, not its true shape as in
                // Unity, so a turned collider can be hit where its real surface would be missed.
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float near = 0, far = hitInfo.collider ? hitInfo.distance : maxDistance;
                int axis = -1;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        if (origin[i] < b.min[i] || origin[i] > b.max[i]) far = -1;
                        continue;
                    }
                    float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        axis = i;
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far || axis < 0) continue;
                Vector3 normal = axis == 0 ? new Vector3(-Math.Sign(d.x), 0, 0) : axis == 1 ? new Vector3(0, -Math.Sign(d.y), 0) : new Vector3(0, 0, -Math.Sign(d.z));
                hitInfo = new RaycastHit { point = origin + d * near, normal = normal, distance = near, collider = c };
            }
            return hitInfo.collider;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
            Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
            Colliders(layerMask, queryTriggerInteraction).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();

        /// <summary>
        /// After each fixed step: enter and exit messages for pairs of enabled colliders that began or
        /// ended overlapping. A pair whose collider was disabled, deactivated or destroyed ends silently.
        /// </summary>
        internal static void Contacts()
        {
            List<Collider> live = Engine.Live<Collider>().Where(c => c.enabled).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // Any two enabled colliders under different roots count here, with no Rigidbody
            // needed; Unity reports such contacts only when one of the pair has a Rigidbody.
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (live[i].transform.root != live[j].transform.root && live[i].bounds.Intersects(live[j].bounds))
                        now.Add((live[i], live[j]));
            HashSet<(Collider, Collider)> was = touching;
            touching = now;
            foreach (var (a, b) in now.Where(p => !was.Contains(p))) Touch(a, b, true);
            foreach (var (a, b) in was.Where(p => !now.Contains(p) && live.Contains(p.Item1) && live.Contains(p.Item2))) Touch(a, b, false);
        }

        static void Touch(Collider a, Collider b, bool enter)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            // Solid pairs get only OnCollisionEnter; Unity also sends OnCollisionStay,
            // OnCollisionExit and OnTriggerStay.
            if (!trigger && !enter) return;
            string message = trigger ? (enter ? "OnTriggerEnter" : "OnTriggerExit") : "OnCollisionEnter";
            foreach (Component c in a.gameObject.components.ToList()) Engine.Send(c, message, trigger ? b : (object)new Collision { collider = b });
            foreach (Component c in b.gameObject.components.ToList()) Engine.Send(c, message, trigger ? a : (object)new Collision { collider = a });
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight at its destination on the xz plane and faces where it walks.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 velocity;
        Vector3? destination;

        public float remainingDistance => destination == null ? 0 : Flat(destination.Value - transform.position).magnitude;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        internal void Move()
        {
            velocity = Vector3.zero;
            if (!enabled || isStopped || remainingDistance == 0) return;
            Vector3 to = Flat(destination.Value - transform.position);
            velocity = to.normalized * speed;
            transform.rotation = Quaternion.LookRotation(to);
            transform.position += to.magnitude <= speed * Time.deltaTime ? to : velocity * Time.deltaTime;
        }
    }
}
