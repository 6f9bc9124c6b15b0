/*
 * Points to the Bill whose id names the currency of this change.
 */
using JaldaLor.ShopSimulatorModding.Currency;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Cash_Register.Change
{
    public class ChangeCurrency : MonoBehaviour
    {
        [SerializeField] private Bill currency;

        public Bill GetCurrency()
        {
            return currency;
        }
    }
}
