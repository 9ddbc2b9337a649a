// Stand-in for UnityEngine.AI (NavMeshAgent walks straight to its destination; there is no navmesh),
// and for UnityEngine.Advertisements and UnityEngine.SocialPlatforms, which the scripts import but
// call nothing in, and for DOTween (DG.Tweening, imported, nothing called): an internal
// placeholder keeps each namespace alive.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour, ITicking
    {
        bool hasPath, stopped;
        public float speed = 3.5f;
        public Vector3 destination { get; private set; }

        /// <summary>As in Unity, reading it on an inactive agent is an error.</summary>
        public float remainingDistance
        {
            get
            {
                if (!isActiveAndEnabled) throw new System.InvalidOperationException("\"GetRemainingDistance\" can only be called on an active agent");
                return hasPath ? Vector3.Distance(transform.position, destination) : 0;
            }
        }

        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
        public void Stop() { stopped = true; }
        public void Resume() { stopped = false; }

        void ITicking.Tick(float dt)
        {
            if (enabled && hasPath && !stopped)
                transform.position = Vector3.MoveTowards(transform.position, destination, speed * dt);
        }
    }
}

namespace UnityEngine.Advertisements { internal class Placeholder { } }
namespace UnityEngine.SocialPlatforms { internal class Placeholder { } }
namespace DG.Tweening { internal class Placeholder { } }
