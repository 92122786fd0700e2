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

        Vector3 target;
        bool pathSet;

        public Vector3 destination
        {
            get { return pathSet ? target : transform.position; }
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
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            pathSet = false;
            return true;
        }

        static Vector3 Flat(Vector3 v) { v.y = 0f; return v; }

        void OnDisable()
        {
            pathSet = false;
        }

        void Update()
        {
            if (!enabled || !pathSet) return;
            float dt = Time.deltaTime;
            Vector3 pos = transform.position;
            Vector3 toTarget = Flat(target - pos);
            float dist = toTarget.magnitude;
            float stop = 0.01f;
            if (dist <= stop)
            {
                pathSet = false;
                return;
            }
            if (dt <= 0f) return;

            Vector3 dir = toTarget / dist;
            float travel = Mathf.Min(speed * dt, dist);
            if (travel < 0f) travel = 0f;
            transform.position = pos + dir * travel;
            if (travel > 0f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), angularSpeed * dt);
            if (dist - travel <= stop)
            {
                pathSet = false;
            }
        }
    }
}
