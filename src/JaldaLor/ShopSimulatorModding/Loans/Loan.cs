/*
 * A ScriptableObject describing one loan: amount in cents, minimum shop level and an interest rate
 * in whole percent.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Loans
{
    public class Loan : ScriptableObject
    {
        public string id;
        public int amountInCents;
        public int requiredShopLevel;
        public int interestRateInPercent;

        public string GetId()
        {
            return id;
        }
    }
}
