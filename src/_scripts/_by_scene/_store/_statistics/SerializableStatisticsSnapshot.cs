/*
 * Plain serializable record of statistics: integer counters for store activity, costs and
 * payments, plus per-id counts of sold articles and furniture in the shop, and lists of unlocked
 * license and extension progression ids. It holds no logic of its own; the constructor only gives
 * each new instance empty collections.
 */
using System;
using System.Collections.Generic;

namespace _scripts._by_scene._store._statistics
{
    [Serializable]
    public class SerializableStatisticsSnapshot
    {
        public int articleNotFound;
        public int xp;
        public int shopLevelUps;
        public int income;
        public int articlesOrdered;
        public int articlesPlaced;
        public int pricesSet;
        public int unlockedLicenses;
        public int articleCosts;
        public int furnitureCosts;
        public int extensionCosts;
        public int licenseCosts;
        public int workerCosts;
        public int customers;
        public int cardPayments;
        public int cashPayments;
        public int changeGiven;
        public int scannedArticles;
        public int articleTooExpensive;
        public int invoiceLateFees;
        public int invoicedCosts;
        public int advertisementEarnings;
        
        public Dictionary<string, int> SoldArticles;
        public Dictionary<string, int> FurnitureInShop;
        public List<string> UnlockedLicenseIds;
        public List<string> UnlockedExtensionProgressionIds;

        /// <summary>
        /// Collections start empty, so code working with a fresh snapshot can add entries or look
        /// them up without null checks.
        /// </summary>
        public SerializableStatisticsSnapshot()
        {
            SoldArticles = new Dictionary<string, int>();
            FurnitureInShop = new Dictionary<string, int>();
            UnlockedLicenseIds = new List<string>();
            UnlockedExtensionProgressionIds = new List<string>();
        }
    }
}
