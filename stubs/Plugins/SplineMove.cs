// Stand-in for the Simple Waypoint System's splineMove: follows its waypoints in order at speed
// once StartMove is called, until Stop.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];
        public float speed = 5;
        public bool isMoving;
        int next;

        public void StartMove() { isMoving = true; }
        public void Stop() { isMoving = false; }

        void Update()
        {
            if (!isMoving || next >= waypoints.Length) return;
            transform.position = Vector3.MoveTowards(transform.position, waypoints[next].position, speed * Time.deltaTime);
            if (transform.position == waypoints[next].position) next++;
        }
    }
}
