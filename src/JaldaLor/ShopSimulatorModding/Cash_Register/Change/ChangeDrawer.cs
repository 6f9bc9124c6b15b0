/*
 * Holds two transforms marking where the drawer sits when open and when closed; this class moves
 * nothing itself.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Cash_Register.Change
{
    public class ChangeDrawer : MonoBehaviour
    {
        [SerializeField] private Transform openPosition;
        [SerializeField] private Transform closedPosition;

        public Transform GetOpenPosition()
        {
            return openPosition;
        }

        public Transform GetClosedPosition()
        {
            return closedPosition;
        }
    }
}
