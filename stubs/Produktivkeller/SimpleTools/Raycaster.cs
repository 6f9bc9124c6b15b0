// Stand-in for Produktivkeller.SimpleTools (outside library): casts the engine's ray from the live
// RaycasterCamera's position along its forward. A plain class: bind it AsSingle.
using UnityEngine;

namespace Produktivkeller.SimpleTools.Raycaster
{
    public class Raycaster
    {
        private RaycasterCamera _camera;

        public bool ShootFromCameraForward(ref RaycastHit hit, float maxDistance, int layerMask)
        {
            if (_camera == null) _camera = Object.FindObjectOfType<RaycasterCamera>();
            if (_camera == null) return false;
            Transform origin = _camera.transform;
            return Physics.Raycast(origin.position, origin.forward, out hit, maxDistance, layerMask);
        }
    }
}
