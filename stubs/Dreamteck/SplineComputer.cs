// Stand-in for Dreamteck.Splines (spline asset): a component that holds the points of its spline;
// nothing is evaluated or drawn.
using UnityEngine;

namespace Dreamteck.Splines
{
    public class SplineComputer : MonoBehaviour
    {
        [SerializeField] private Vector3[] points = new Vector3[0];

        public Vector3[] GetPoints()
        {
            return points;
        }

        public void SetPoints(Vector3[] newPoints)
        {
            points = newPoints ?? new Vector3[0];
        }
    }
}
