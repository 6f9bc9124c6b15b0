/*
 * Converts between the networked statistics snapshots, keyed by byte ids, and
 * SerializableStatisticsSnapshot, the saved form keyed by string ids. ToSerializable and
 * ToStatisticsSnapshot copy each scalar counter field by field and translate the SoldArticles and
 * FurnitureInShop keys, leaving out entries whose ids do not translate. The two id-list
 * conversions rebuild the unlocked license and extension progression lists from the saved form,
 * removing duplicates and stopping at the list capacity. A new counter needs a line in both
 * directions, or it will not survive a save and load.
 */
using System.Linq;
using _scripts._by_scene._store._article;

namespace _scripts._by_scene._store._statistics
{
    public static class StatisticsSnapshotExtensions
    {
        /// <summary>
        /// Scalar counters map one to one onto the lower-case fields of the saved form.
        /// </summary>
        public static SerializableStatisticsSnapshot ToSerializable(
            this StatisticsSnapshot statisticsSnapshot
        )
        {
            // Dictionary entries whose byte id converts to a null string id are filtered out
            // before ToDictionary, so those keys are not saved and no null key reaches the
            // dictionary, which would throw.
            return new SerializableStatisticsSnapshot
            {
                articleNotFound = statisticsSnapshot.ArticleNotFound,
                xp = statisticsSnapshot.Xp,
                shopLevelUps = statisticsSnapshot.ShopLevelUps,
                income = statisticsSnapshot.Income,
                articlesOrdered = statisticsSnapshot.ArticlesOrdered,
                articlesPlaced = statisticsSnapshot.ArticlesPlaced,
                pricesSet = statisticsSnapshot.PricesSet,
                unlockedLicenses = statisticsSnapshot.UnlockedLicenses,
                articleCosts = statisticsSnapshot.ArticleCosts,
                furnitureCosts = statisticsSnapshot.FurnitureCosts,
                extensionCosts = statisticsSnapshot.ExtensionCosts,
                licenseCosts = statisticsSnapshot.LicenseCosts,
                workerCosts = statisticsSnapshot.WorkerCosts,
                customers = statisticsSnapshot.Customers,
                cardPayments = statisticsSnapshot.CardPayments,
                cashPayments = statisticsSnapshot.CashPayments,
                changeGiven = statisticsSnapshot.ChangeGiven,
                scannedArticles = statisticsSnapshot.ScannedArticles,
                articleTooExpensive = statisticsSnapshot.ArticleTooExpensive,
                invoiceLateFees = statisticsSnapshot.InvoiceLateFees,
                invoicedCosts = statisticsSnapshot.InvoicedCosts,
                advertisementEarnings = statisticsSnapshot.AdvertisementEarnings,
                SoldArticles = statisticsSnapshot
                    .SoldArticles.Where(v => v.Key.ToArticleStringId() != null)
                    .ToDictionary(
                        pair => pair.Key.ToArticleStringId(),
                        pair => pair.Value
                    ),
                FurnitureInShop = statisticsSnapshot
                    .FurnitureInShop.Where(v => v.Key.ToFurnitureStringId() != null)
                    .ToDictionary(
                        pair => pair.Key.ToFurnitureStringId(),
                        pair => pair.Value
                    ),
            };
        }

        /// <summary>
        /// Reverse of ToSerializable for the counters and the two dictionaries.
        /// </summary>
        public static StatisticsSnapshot ToStatisticsSnapshot(
            this SerializableStatisticsSnapshot serializableStatisticsSnapshot
        )
        {
            // Counters are set in the initializer; the two dictionaries are filled by the loops
            // below.
            var ss = new StatisticsSnapshot
            {
                ArticleNotFound = serializableStatisticsSnapshot.articleNotFound,
                Xp = serializableStatisticsSnapshot.xp,
                ShopLevelUps = serializableStatisticsSnapshot.shopLevelUps,
                Income = serializableStatisticsSnapshot.income,
                ArticlesOrdered = serializableStatisticsSnapshot.articlesOrdered,
                ArticlesPlaced = serializableStatisticsSnapshot.articlesPlaced,
                PricesSet = serializableStatisticsSnapshot.pricesSet,
                UnlockedLicenses = serializableStatisticsSnapshot.unlockedLicenses,
                ArticleCosts = serializableStatisticsSnapshot.articleCosts,
                FurnitureCosts = serializableStatisticsSnapshot.furnitureCosts,
                ExtensionCosts = serializableStatisticsSnapshot.extensionCosts,
                LicenseCosts = serializableStatisticsSnapshot.licenseCosts,
                WorkerCosts = serializableStatisticsSnapshot.workerCosts,
                Customers = serializableStatisticsSnapshot.customers,
                CardPayments = serializableStatisticsSnapshot.cardPayments,
                CashPayments = serializableStatisticsSnapshot.cashPayments,
                ChangeGiven = serializableStatisticsSnapshot.changeGiven,
                ScannedArticles = serializableStatisticsSnapshot.scannedArticles,
                ArticleTooExpensive = serializableStatisticsSnapshot.articleTooExpensive,
                InvoiceLateFees = serializableStatisticsSnapshot.invoiceLateFees,
                InvoicedCosts = serializableStatisticsSnapshot.invoicedCosts,
                AdvertisementEarnings = serializableStatisticsSnapshot.advertisementEarnings,
            };

            // Saved entries whose string id converts to byte id 0 are skipped rather than added.
            foreach (
                var articleIdValuePair in serializableStatisticsSnapshot.SoldArticles
            )
            {
                var articleByteId = articleIdValuePair.Key.ToArticleByteId();
                if (articleByteId != 0)
                {
                    ss.SoldArticles.Add(articleByteId, articleIdValuePair.Value);
                }
            }

            foreach (
                var furnitureIdValuePair in serializableStatisticsSnapshot.FurnitureInShop
            )
            {
                // Furniture keys follow the same rule: an id converting to 0 is left out.
                var furnitureByteId = furnitureIdValuePair.Key.ToFurnitureByteId();
                if (furnitureByteId != 0)
                {
                    ss.FurnitureInShop.Add(furnitureByteId, furnitureIdValuePair.Value);
                }
            }

            return ss;
        }

        /// <summary>
        /// Rebuilds the license id list from the saved ids. A duplicate is kept once, and once
        /// Count reaches Capacity every later id is dropped. Saved ids a, b, a give a, b.
        /// </summary>
        public static StatisticsSnapshot_UnlockedLicenses ToStatisticsSnapshot_UnlockedLicenses(
            this SerializableStatisticsSnapshot serializableStatisticsSnapshot
        )
        {
            var ss = new StatisticsSnapshot_UnlockedLicenses();

            foreach (var licenseId in serializableStatisticsSnapshot.UnlockedLicenseIds)
            {
                if (!ss.UnlockedLicenseIds.Contains(licenseId))
                {
                    // TrackLicenseId applies the same capacity rule at runtime, so a loaded list
                    // never holds more ids than the networked list can.
                    if (ss.UnlockedLicenseIds.Count < ss.UnlockedLicenseIds.Capacity)
                    {
                        ss.UnlockedLicenseIds.Add(licenseId);
                    }
                }
            }

            return ss;
        }

        /// <summary>
        /// Same duplicate and capacity rule as the license conversion, applied to extension
        /// progression ids.
        /// </summary>
        public static StatisticsSnapshot_UnlockedExtensionProgressions ToStatisticsSnapshot_UnlockedExtensionProgressions(
            this SerializableStatisticsSnapshot serializableStatisticsSnapshot
        )
        {
            var ss = new StatisticsSnapshot_UnlockedExtensionProgressions();

            foreach (
                var extensionProgressionId in serializableStatisticsSnapshot.UnlockedExtensionProgressionIds
            )
            {
                if (!ss.UnlockedExtensionProgressionIds.Contains(extensionProgressionId))
                {
                    if (
                        ss.UnlockedExtensionProgressionIds.Count
                        < ss.UnlockedExtensionProgressionIds.Capacity
                    )
                    {
                        ss.UnlockedExtensionProgressionIds.Add(extensionProgressionId);
                    }
                }
            }

            return ss;
        }
    }
}
