/*
 * Moves the object back and forth along one local axis chosen by direction, recomputing its local
 * position each frame from elapsed time with Mathf.PingPong.
 */
namespace MagicLightProbes
{ 
    using UnityEngine;

    public class PingPong : MonoBehaviour
    {

        public Direction direction;
        public float distance;
        public float speed;

        void Start()
        {

        }

        void Update()
        {
            switch (direction)
            {
                case Direction.ForwarBackward:
                    // Mathf.PingPong(Time.time, distance) climbs from 0 to distance and back at
                    // one unit per second; with distance 2, at time 3 the offset is 1. The other
                    // two local axes are reset to 0 every frame.
                    transform.localPosition = new Vector3(0, 0, Mathf.PingPong(Time.time, distance));
                    break;
                case Direction.LeftRight:
                    transform.localPosition = new Vector3(Mathf.PingPong(Time.time, distance), 0, 0);
                    break;
                case Direction.TopDown:
                    transform.localPosition = new Vector3(0, Mathf.PingPong(Time.time, distance), 0);
                    break;
            }
        }

        public enum Direction
        {
            TopDown,
            LeftRight,
            ForwarBackward
        }
    }
}
