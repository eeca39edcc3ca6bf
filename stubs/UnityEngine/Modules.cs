// Stand-in for the Unity engine (not Unity itself): the audio mixer, navigation and scene
// modules. Nothing is mixed or baked: the host reads the snapshot in force and counts builds.
using UnityEngine;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixerSnapshot : Object
    {
        // Host side: the snapshot last transitioned to.
        public static AudioMixerSnapshot current;

        public void TransitionTo(float timeToReach)
        {
            current = this;
        }
    }
}

namespace UnityEngine.AI
{
    // Moves straight toward its destination at its speed; there is no baked mesh to follow.
    public class NavMeshAgent : Behaviour
    {
        Vector3 destination;

        public float speed = 3.5f;
        public float stoppingDistance;
        public bool hasPath { get; private set; }
        public bool pathPending { get { return false; } }
        public float remainingDistance { get; private set; }
        public Vector3 velocity { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            remainingDistance = Vector3.Distance(transform.position, target);
            return true;
        }

        internal void Move(float deltaTime)
        {
            if (!hasPath)
            {
                return;
            }
            Vector3 from = transform.position;
            transform.position = Vector3.MoveTowards(from, destination, Mathf.Max(0, Mathf.Min(speed * deltaTime, remainingDistance - stoppingDistance)));
            velocity = deltaTime > 0 ? (transform.position - from) / deltaTime : velocity;
            remainingDistance = Vector3.Distance(transform.position, destination);
            if (remainingDistance <= stoppingDistance + 1e-4f)
            {
                hasPath = false;
                velocity = Vector3.zero;
            }
        }
    }

    public class NavMeshSurface : Behaviour
    {
        // Host side: how often the mesh was built.
        public int builds;

        public void BuildNavMesh()
        {
            builds++;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static int active;
        internal static int? pending;

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = active };
        }

        // The load takes place at the end of the frame, as in Unity.
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }
    }
}
