/*
 * Serializable holder for daily price-change state: per-key durations, prices and reset flags for
 * market and purchase prices, plus two previous counts. The constructor starts every dictionary
 * empty and both counts at zero.
 */
using System;
using System.Collections.Generic;

namespace _scripts._by_scene._store._daily_price_changes
{
    [Serializable]
    public class DailyPriceChangeData
    {
        public Dictionary<string, int> MarketPriceDurations;
        public Dictionary<string, int> PurchasePriceDurations;
        public Dictionary<string, float> MarketPricePerArticleId;
        public Dictionary<string, float> PurchasePricePerArticleId;
        public Dictionary<string, bool> ResetPrices;
        public int previousMarketPriceCount;
        public int previousPurchasePriceCount;
        
        /// <summary>
        /// Creating every dictionary here means a fresh instance never holds null collections, so
        /// callers can add entries without checks.
        /// </summary>
        public DailyPriceChangeData()
        {
            MarketPriceDurations = new Dictionary<string, int>();
            PurchasePriceDurations = new Dictionary<string, int>();
            previousMarketPriceCount = 0;
            previousPurchasePriceCount = 0;
            ResetPrices = new Dictionary<string, bool>();
            MarketPricePerArticleId = new Dictionary<string, float>();
            PurchasePricePerArticleId = new Dictionary<string, float>();
        }
    }
}
