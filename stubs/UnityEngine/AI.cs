// Stands in for the Unity engine's navigation agent: no navigation mesh, it walks straight at the
// destination, at its own height as if on flat ground, and stops within its stopping distance.

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3 destination;
        bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            destination = new Vector3(target.x, transform.position.y, target.z);
            hasPath = true;
            return true;
        }

        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;

        void Update()
        {
            float left = remainingDistance - stoppingDistance;
            if (left <= 0f) return;
            transform.position += (destination - transform.position).normalized * System.Math.Min(speed * Time.deltaTime, left);
        }
    }
}

namespace UnityEngine.UI
{
    // The scripts name this namespace and use nothing in it.
    internal class Nothing
    {
    }
}
