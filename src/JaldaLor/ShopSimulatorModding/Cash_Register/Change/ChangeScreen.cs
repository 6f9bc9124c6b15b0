/*
 * An IScreen whose scale is a fixed inspector value returned unchanged.
 */
using JaldaLor.ShopSimulatorModding.Common;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Cash_Register.Change
{
    public class ChangeScreen : MonoBehaviour, IScreen
    {
        [SerializeField] private Vector2 scale;

        public Vector2 GetScale()
        {
            return scale;
        }
    }
}
