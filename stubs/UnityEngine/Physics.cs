// Stand-in for the engine's physics (UnityEngine.Physics and colliders): ray and overlap queries against the
// world bounds of enabled colliders on active objects; no simulation (Rigidbody only holds what is set).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        internal static readonly List<Collider> Colliders = new List<Collider>();

        private static IEnumerable<Collider> Live()
        {
            Colliders.RemoveAll(c => c.Destroyed);
            return Colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
        }

        private static IEnumerable<Collider> Query(int mask, QueryTriggerInteraction q)
        {
            // UseGlobal counts triggers the same as Collide here; Unity decides it by
            // Physics.queriesHitTriggers, which this stub lacks.
            return Live().Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0 && (!c.isTrigger || q != QueryTriggerInteraction.Ignore));
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray, 0f, maxDistance, layerMask, q).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask, q);
            int n = Math.Min(hits.Length, results.Length);
            Array.Copy(hits, results, n);
            return n;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            hit = Cast(ray, 0f, maxDistance, layerMask, q).OrderBy(h => h.distance).FirstOrDefault();
            return hit.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hit = Cast(ray, radius, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal).OrderBy(h => h.distance).FirstOrDefault();
            return hit.collider != null;
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return SphereCast(new Ray(origin, direction), radius, out hit, maxDistance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            return Query(layerMask, q).Where(c => (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            // The orientation is ignored and the box stays axis-aligned; Unity rotates it.
            Bounds b = new Bounds(center, halfExtents * 2f);
            return Query(layerMask, q).Where(c => c.bounds.Intersects(b)).ToArray();
        }

        private static IEnumerable<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int mask, QueryTriggerInteraction q)
        {
            foreach (Collider c in Query(mask, q).ToList())
            {
                Bounds b = c.bounds;
                // A sphere cast is a ray against the box grown by the radius on each side (extents
                // 1 become 1.5 for radius 0.5), so corners are hit where Unity's swept sphere
                // passes by, and the point and distance lie on the grown box, not the collider's
                // surface.
                if (radius > 0f) b.Expand(radius * 2f);
                float d;
                if (b.IntersectRay(ray, out d) && d <= maxDistance)
                {
                    Vector3 p = ray.GetPoint(d);
                    yield return new RaycastHit(c, p, d, Normal(b, p));
                }
            }
        }

        private static Vector3 Normal(Bounds b, Vector3 p)
        {
            Vector3 l = p - b.center, e = b.extents;
            float ax = e.x == 0 ? 0 : Math.Abs(l.x / e.x), ay = e.y == 0 ? 0 : Math.Abs(l.y / e.y), az = e.z == 0 ? 0 : Math.Abs(l.z / e.z);
            if (ax >= ay && ax >= az) return new Vector3(Math.Sign(l.x), 0, 0);
            return ay >= az ? new Vector3(0, Math.Sign(l.y), 0) : new Vector3(0, 0, Math.Sign(l.z));
        }

        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        // Called by the engine after FixedUpdate: trigger colliders overlapping another collider (one of the two
        // with a Rigidbody) get OnTriggerEnter/Stay/Exit on both sides' objects.
        internal static void StepTriggers()
        {
            Collider[] all = Live().ToArray();
            if (!all.Any(c => c.isTrigger) && _touching.Count == 0) return;
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider t in all.Where(c => c.isTrigger))
                foreach (Collider o in all)
                    if (o != t && o.gameObject != t.gameObject && (t.attachedRigidbody != null || o.attachedRigidbody != null)
                        && !now.Contains((o, t)) && t.bounds.Intersects(o.bounds)) now.Add((t, o));
            foreach ((Collider, Collider) p in now) Send(p, _touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            // Exit is still sent for a pair whose collider was disabled or whose object was
            // deactivated, though not for a destroyed one; Unity sends no OnTriggerExit in any of
            // these cases.
            foreach ((Collider, Collider) p in _touching) if (!now.Contains(p) && p.Item1 != null && p.Item2 != null) Send(p, "OnTriggerExit");
            _touching = now;
        }

        internal static void ClearTriggers() { _touching.Clear(); }

        private static void Send((Collider, Collider) p, string message)
        {
            Receive(p.Item1, p.Item2, message);
            Receive(p.Item2, p.Item1, message);
        }

        private static void Receive(Collider self, Collider other, string message)
        {
            // Only enabled scripts on active objects hear it; Unity also sends trigger messages to
            // disabled MonoBehaviours.
            foreach (MonoBehaviour mb in self.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Engine.Call(mb, message, other);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject)
                foreach (MonoBehaviour mb in rb.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Engine.Call(mb, message, other);
        }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }
        public static void SyncTransforms() { }
    }

    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        private readonly Collider _collider;

        internal RaycastHit(Collider c, Vector3 p, float d, Vector3 n) { _collider = c; point = p; distance = d; normal = n; }

        public Collider collider { get { return _collider; } }
        /// <summary>
        /// Always the collider's transform; Unity gives the attached Rigidbody's transform when
        /// there is one, such as a parent body above a child collider.
        /// </summary>
        public Transform transform { get { return _collider == null ? null : _collider.transform; } }
        public Rigidbody rigidbody { get { return _collider == null ? null : _collider.attachedRigidbody; } }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public class Collider : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(true); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Vector3 ClosestPoint(Vector3 position) { return bounds.ClosestPoint(position); }

        // World axis-aligned bounds of a local box.
        internal Bounds WorldBounds(Vector3 center, Vector3 size)
        {
            Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
            Vector3 e = size * 0.5f;
            for (int i = 0; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return b;
        }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public override Bounds bounds { get { return WorldBounds(m_Center, m_Size); } }
    }

    public sealed class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        /// <summary>
        /// Scale stretches this box per axis: an unrotated lossy scale of (2,1,1) with radius 0.5
        /// gives bounds 2 by 1 by 1, where Unity keeps a sphere whose radius is 0.5 times the
        /// largest axis, so 1.
        /// </summary>
        public override Bounds bounds { get { return WorldBounds(m_Center, Vector3.one * (m_Radius * 2f)); } }
    }

    public sealed class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.one * (m_Radius * 2f);
                s[m_Direction] = Math.Max(m_Height, m_Radius * 2f);
                return WorldBounds(m_Center, s);
            }
        }
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        /// <summary>
        /// With no mesh this is a zero-size box at the object's position, which OverlapSphere can
        /// still report; in Unity a mesh collider without a mesh collides with nothing.
        /// </summary>
        public override Bounds bounds { get { return sharedMesh == null ? base.bounds : WorldBounds(sharedMesh.bounds.center, sharedMesh.bounds.size); } }
    }

    public sealed class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// Acceleration falls into the Force branch and is divided by mass; Unity ignores mass for
        /// it, so with mass 2, force (0,10,0) and fixedDeltaTime 0.02 velocity gains 0.1 here but
        /// 0.2 in Unity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force / (mode == ForceMode.Impulse ? mass : 1f) : force * Time.fixedDeltaTime / mass; }
        public void AddTorque(Vector3 torque) { }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void Sleep() { }
        public void WakeUp() { }
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

}
