/*
 * An IScreen for the desk computer whose scale is a fixed inspector value.
 */
using JaldaLor.ShopSimulatorModding.Common;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Desk
{
    public class ComputerScreen : MonoBehaviour, IScreen
    {
        [SerializeField] private Vector2 scale;

        public Vector2 GetScale()
        {
            return scale;
        }
    }
}
