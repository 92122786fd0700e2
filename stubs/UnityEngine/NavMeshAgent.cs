// Stand-in for the Unity engine (not Unity's code): a navigation agent that walks straight to its destination.
namespace UnityEngine
{
    /// <summary>
    /// There is no navigation mesh: the agent walks in a straight line on its own height toward the
    /// destination at speed (scaled time), turning toward its motion at angularSpeed.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float radius = 0.5f;
        public float height = 2f;
        public float stoppingDistance;
        public bool updateRotation = true;
        public bool updatePosition = true;

        Vector3 target;
        bool pathSet;
        Vector3 currentVelocity;

        public Vector3 destination
        {
            get { return pathSet ? target : transform.position; }
            set { SetDestination(value); }
        }

        public bool hasPath { get { return pathSet; } }
        public bool pathPending { get { return false; } }
        public bool isOnNavMesh { get { return true; } }

        public float remainingDistance { get { return pathSet ? Flat(target - transform.position).magnitude : 0f; } }

        public Vector3 velocity
        {
            get { return currentVelocity; }
            set { currentVelocity = value; }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!enabled) return false;
            this.target = target;
            pathSet = true;
            return true;
        }

        /// <summary>Unity 4's Stop: halts and drops the path; a later SetDestination moves again.</summary>
        public void Stop(bool stopUpdates = false)
        {
            pathSet = false;
            currentVelocity = Vector3.zero;
        }

        public void Resume() { }

        public void ResetPath()
        {
            pathSet = false;
            currentVelocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            pathSet = false;
            currentVelocity = Vector3.zero;
            return true;
        }

        static Vector3 Flat(Vector3 v) { v.y = 0f; return v; }

        void OnDisable()
        {
            pathSet = false;
            currentVelocity = Vector3.zero;
        }

        void Update()
        {
            if (!enabled || !pathSet) return;
            float dt = Time.deltaTime;
            Vector3 pos = transform.position;
            Vector3 toTarget = Flat(target - pos);
            float dist = toTarget.magnitude;
            float stop = Mathf.Max(stoppingDistance, 0.01f);
            if (dist <= stop)
            {
                pathSet = false;
                currentVelocity = Vector3.zero;
                return;
            }
            if (dt <= 0f) return;

            Vector3 dir = toTarget / dist;
            float travel = Mathf.Min(speed * dt, dist - stoppingDistance);
            if (travel < 0f) travel = 0f;
            currentVelocity = dir * (travel / dt);
            if (updatePosition) transform.position = pos + dir * travel;
            if (updateRotation && travel > 0f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), angularSpeed * dt);
            if (dist - travel <= stop)
            {
                pathSet = false;
                currentVelocity = Vector3.zero;
            }
        }
    }
}
