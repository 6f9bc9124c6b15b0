// Stand-in for Produktivkeller.SimpleTools (outside library): the `out` form of
// Raycaster.ShootFromCameraForward (C# cannot overload on ref/out alone, so it is an extension).
using UnityEngine;

namespace Produktivkeller.SimpleTools.Raycaster
{
    public static class RaycasterExtensions
    {
        public static bool ShootFromCameraForward(this Raycaster raycaster, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            return raycaster.ShootFromCameraForward(ref hit, maxDistance, layerMask);
        }
    }
}
