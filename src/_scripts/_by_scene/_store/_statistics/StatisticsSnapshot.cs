/*
 * Networked bundle of store statistics: integer counters plus two byte-keyed count dictionaries,
 * one for sold articles and one for furniture. The + operator merges two snapshots field by field,
 * so totals over several periods come from adding snapshots together.
 */
using System.Linq;
using Fusion;

namespace _scripts._by_scene._store._statistics
{
    public struct StatisticsSnapshot : INetworkStruct
    {
        public int ArticleNotFound;
        public int Xp;
        public int ShopLevelUps;
        public int Income;
        public int ArticlesOrdered;
        public int ArticlesPlaced;
        public int PricesSet;
        public int UnlockedLicenses;
        public int ArticleCosts;
        public int FurnitureCosts;
        public int ExtensionCosts;
        public int LicenseCosts;
        public int WorkerCosts;
        public int Customers;
        public int CardPayments;
        public int CashPayments;
        public int ChangeGiven;
        public int ScannedArticles;
        public int ArticleTooExpensive;
        public int InvoiceLateFees;
        public int InvoicedCosts;
        public int AdvertisementEarnings;

        /// <summary>
        /// Holds up to 254 article keys, each mapped to a count.
        /// </summary>
        [Capacity(254)]
        [Networked]
        public NetworkDictionary<byte, int> SoldArticles { get; }

        /// <summary>
        /// Holds up to 127 furniture keys, each mapped to a count.
        /// </summary>
        [Capacity(127)]
        [Networked]
        public NetworkDictionary<byte, int> FurnitureInShop { get; }

        /// <summary>
        /// Counters are added as plain ints; in C#'s default unchecked context, a sum past
        /// int.MaxValue wraps around.
        /// </summary>
        public static StatisticsSnapshot operator +(StatisticsSnapshot a, StatisticsSnapshot b)
        {
            var result = new StatisticsSnapshot
            {
                ArticleNotFound = a.ArticleNotFound + b.ArticleNotFound,
                Xp = a.Xp + b.Xp,
                ShopLevelUps = a.ShopLevelUps + b.ShopLevelUps,
                Income = a.Income + b.Income,
                ArticleCosts = a.ArticleCosts + b.ArticleCosts,
                ArticlesOrdered = a.ArticlesOrdered + b.ArticlesOrdered,
                ArticlesPlaced = a.ArticlesPlaced + b.ArticlesPlaced,
                PricesSet = a.PricesSet + b.PricesSet,
                UnlockedLicenses = a.UnlockedLicenses + b.UnlockedLicenses,
                FurnitureCosts = a.FurnitureCosts + b.FurnitureCosts,
                ExtensionCosts = a.ExtensionCosts + b.ExtensionCosts,
                LicenseCosts = a.LicenseCosts + b.LicenseCosts,
                WorkerCosts = a.WorkerCosts + b.WorkerCosts,
                Customers = a.Customers + b.Customers,
                CardPayments = a.CardPayments + b.CardPayments,
                CashPayments = a.CashPayments + b.CashPayments,
                ChangeGiven = a.ChangeGiven + b.ChangeGiven,
                ScannedArticles = a.ScannedArticles + b.ScannedArticles,
                ArticleTooExpensive = a.ArticleTooExpensive + b.ArticleTooExpensive,
                InvoiceLateFees = a.InvoiceLateFees + b.InvoiceLateFees,
                InvoicedCosts = a.InvoicedCosts + b.InvoicedCosts,
                AdvertisementEarnings = a.AdvertisementEarnings + b.AdvertisementEarnings
            };

            // Keys from both sides are united and copied to a list before looping. Each key's
            // counts are summed, with a missing side counting as 0. Example: a {3:2} and b {3:1,
            // 5:4} give {3:3, 5:4}.
            foreach (var key in a.FurnitureInShop.Select(pair => pair.Key)
                         .Union(b.FurnitureInShop.Select(pair => pair.Key))
                         .ToList())
            {
                var count = 0;
                if (a.FurnitureInShop.TryGet(key, out var aCount))
                    count += aCount;
                if (b.FurnitureInShop.TryGet(key, out var bCount))
                    count += bCount;
                result.FurnitureInShop.Set(key, count);
            }

            // Same key-union merge, applied to the sold-article counts.
            foreach (var key in a.SoldArticles.Select(pair => pair.Key)
                         .Union(b.SoldArticles.Select(pair => pair.Key))
                         .ToList())
            {
                var count = 0;
                if (a.SoldArticles.TryGet(key, out var aCount))
                    count += aCount;
                if (b.SoldArticles.TryGet(key, out var bCount))
                    count += bCount;
                result.SoldArticles.Set(key, count);
            }

            return result;
        }
    }
}
