/*
 * A balancing asset with the inputs for how many articles a customer takes on one trip: hard
 * bounds, additions per cash register, per extension and per number of available articles, and
 * multipliers for morning and peak hours. It only stores them; no formula combining them is in
 * this class.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Customer
{
    public class ArticleLimitPerShoppingTripBalancing : ScriptableObject
    {
        [SerializeField] private int hardMinimum;

        // -1 means no upper limit.
        [SerializeField] private int hardMaximum;
        [SerializeField] private int additionalItemsPerCashRegister;
        [SerializeField] private int oneAdditionalArticlePerNumberOfAvailableArticles;
        [SerializeField] private int additionalItemsPerExtension;
        [SerializeField] private float morningMultiplier;
        [SerializeField] private float peakHourMultiplier;

        public int GetHardMinimum()
        {
            return hardMinimum;
        }

        /// <summary>
        /// Returns -1 unchanged when there is no upper limit, so taking Min with it directly would
        /// cap the count at -1.
        /// </summary>
        public int GetHardMaximum()
        {
            return hardMaximum;
        }

        public int GetAdditionalItemsPerCashRegister()
        {
            return additionalItemsPerCashRegister;
        }

        public int GetOneAdditionalArticlePerNumberOfAvailableArticles()
        {
            return oneAdditionalArticlePerNumberOfAvailableArticles;
        }

        public int GetAdditionalItemsPerExtension()
        {
            return additionalItemsPerExtension;
        }

        public float GetMorningMultiplier()
        {
            return morningMultiplier;
        }

        public float GetPeakHourMultiplier()
        {
            return peakHourMultiplier;
        }
    }
}
