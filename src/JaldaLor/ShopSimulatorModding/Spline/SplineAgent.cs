using Dreamteck.Splines;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Spline
{
    public class SplineAgent : MonoBehaviour
    {
        // Units a second along the spline.
        [SerializeField] private float speed;
        private Vector3[] _points;
        private int _nextPoint;

        // Starts at the spline's first point and walks from point to point; at the last one the agent is destroyed.
        public void Follow(SplineComputer splineComputer)
        {
            _points = splineComputer.GetPoints();
            _nextPoint = 0;
            if (_points.Length > 0) transform.position = _points[0];
        }

        private void Update()
        {
            if (_points == null) return;

            if (_nextPoint >= _points.Length)
            {
                Destroy(gameObject);
                _points = null;
                return;
            }

            transform.position = Vector3.MoveTowards(transform.position, _points[_nextPoint], speed * Time.deltaTime);
            if (transform.position == _points[_nextPoint]) _nextPoint++;
        }
    }
}
