// Stand-in for Unity's navigation (UnityEngine.AI with NavMeshSurface), not Unity itself: agents
// walk straight lines over flat ground, so there is no mesh to build or update.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete }

    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        Vector3 destination;
        bool hasPath;

        public bool Warp(Vector3 position)
        {
            transform.position = position;
            return true;
        }

        public void ResetPath() => hasPath = false;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasPath = true;
        }

        public float remainingDistance => hasPath ? (destination - transform.position).magnitude : Mathf.Infinity;
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;

        internal void Move(float seconds)
        {
            float left = remainingDistance, step = speed * seconds;
            if (hasPath && left > 0)
                transform.position = left <= step ? destination : transform.position + (destination - transform.position) * (step / left);
        }
    }

    public class NavMeshData : Object { }

    public class NavMeshSurface : MonoBehaviour
    {
        public void UpdateNavMesh(NavMeshData data) { }
    }
}
