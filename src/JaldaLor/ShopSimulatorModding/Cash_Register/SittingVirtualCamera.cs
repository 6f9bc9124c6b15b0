/*
 * Holds the angle limits and starting angles for the camera used while sitting; it only stores
 * them and turns no camera itself.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Cash_Register
{
    public class SittingVirtualCamera : MonoBehaviour
    {
        // (min, max) of each axis in degrees.
        [SerializeField] private Vector2 eulerAngleLimitsX;
        [SerializeField] private Vector2 eulerAngleLimitsY;
        /// <summary>
        /// Two starting angles, not a (min, max) range like the limit fields above.
        /// </summary>
        [SerializeField] private Vector2 eulerAnglesAtActivityStart;

        public Vector2 GetEulerAngleLimitsX()
        {
            return eulerAngleLimitsX;
        }

        public Vector2 GetEulerAngleLimitsY()
        {
            return eulerAngleLimitsY;
        }

        public Vector2 GetEulerAnglesAtActivityStart()
        {
            return eulerAnglesAtActivityStart;
        }
    }
}
