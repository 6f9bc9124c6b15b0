// Stand-in for UnityEngine.AI (navigation): no navmesh; an agent walks straight toward its destination at its speed.
using System.Linq;

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        private Vector3? _destination;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public bool autoBraking { get; set; } = true;
        public int avoidancePriority { get; set; } = 50;
        public bool pathPending { get { return false; } }
        public bool hasPath { get { return _destination.HasValue; } }
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public Vector3 velocity { get; set; }
        public Vector3 destination { get { return _destination ?? transform.position; } set { SetDestination(value); } }
        public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }

        public float remainingDistance { get { return _destination.HasValue ? Vector3.Distance(transform.position, _destination.Value) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) return false;
            _destination = target;
            return true;
        }

        public bool Warp(Vector3 position) { transform.position = position; _destination = null; return true; }
        public void ResetPath() { _destination = null; }
        public void Move(Vector3 offset) { transform.position += offset; }

        // Called by the engine after Update each frame.
        internal void Step()
        {
            velocity = Vector3.zero;
            if (!_destination.HasValue || isStopped || !updatePosition) return;
            Vector3 pos = transform.position, to = _destination.Value;
            if (Vector3.Distance(pos, to) <= stoppingDistance) return;
            Vector3 next = Vector3.MoveTowards(pos, to, speed * Time.deltaTime);
            velocity = Time.deltaTime > 0f ? (next - pos) / Time.deltaTime : Vector3.zero;
            Vector3 flat = new Vector3(to.x - pos.x, 0f, to.z - pos.z);
            if (updateRotation && flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
            transform.position = next;
        }

        internal static readonly System.Collections.Generic.List<NavMeshAgent> All = new System.Collections.Generic.List<NavMeshAgent>();

        internal static void StepAll()
        {
            All.RemoveAll(a => a.Destroyed);
            foreach (NavMeshAgent a in All.ToArray()) if (a.isActiveAndEnabled) a.Step();
        }
    }

    public sealed class NavMeshObstacle : Behaviour
    {
        public bool carving { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // There is no navmesh: every point counts as on it.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, hit = true, distance = 0f };
            return true;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public bool hit { get; set; }
        public float distance { get; set; }
        public Vector3 normal { get; set; }
    }
}
