/*
 * A balancing asset for the customer limit: a minimum, additions per cash register, per number of
 * available articles and per extension, and a peak-hour multiplier. Fields are returned as stored;
 * no formula is in this class.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Customer
{
    public class CustomerLimitBalancing : ScriptableObject
    {
        [SerializeField] private int minimumLimit;
        [SerializeField] private int additionalCustomersPerCashRegister;
        [SerializeField] private int additionalCustomersPerNumberOfAvailableArticles;
        [SerializeField] private int additionalCustomersPerExtension;
        /// <summary>
        /// ArticleLimitPerShoppingTripBalancing has its own peak-hour multiplier; the two are
        /// separate values.
        /// </summary>
        [SerializeField] private float peakHourMultiplier;

        public int GetMinimumLimit()
        {
            return minimumLimit;
        }

        public int GetAdditionalCustomersPerCashRegister()
        {
            return additionalCustomersPerCashRegister;
        }

        public int GetAdditionalCustomersPerNumberOfAvailableArticles()
        {
            return additionalCustomersPerNumberOfAvailableArticles;
        }

        public int GetAdditionalCustomersPerExtension()
        {
            return additionalCustomersPerExtension;
        }

        public float GetPeakHourMultiplier()
        {
            return peakHourMultiplier;
        }
    }
}
