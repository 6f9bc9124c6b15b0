/*
 * Describes one piece of change: its value in cents and whether it is a coin.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Cash_Register.Change
{
    public class Change : MonoBehaviour
    {
        [SerializeField] private int cents;
        [SerializeField] private bool isCoin;

        public int GetCents()
        {
            return cents;
        }

        public bool GetIsCoin()
        {
            return isCoin;
        }
    }
}
