/*
 * Keeps the store's running statistics as networked snapshots. A today snapshot holds counters and
 * per-article sales. A lifetime snapshot also holds furniture counts. Today and lifetime lists
 * hold unlocked license and extension progression ids. Gameplay code calls the Track methods on
 * the static Instance; most of them change the today snapshot only on the peer with state
 * authority. The change handlers fire StatisticsChangedSignal on every initialized peer and, on
 * the authority, write the changed snapshot to Persistence. ResetDailyStatistics folds today into
 * lifetime, and the GetComplete methods return lifetime plus today without changing either.
 */
using System.Collections.Generic;
using _scripts._by_scene._common._achievements;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._delivery;
using _scripts._save_system;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._statistics
{
    public partial class Statistics : NetworkBehaviourInStore
    {
        /// <summary>
        /// Set in Spawned, so it stays null until this object has spawned; if more than one spawns,
        /// the last one to do so wins.
        /// </summary>
        public static Statistics Instance = null;

        public override void Spawned()
        {
            Instance = this;
        }

        /// <summary>
        /// Returns before anything else while IsInitialized reports false, so nothing is signalled
        /// or saved during setup. Every initialized peer fires the signal and refreshes furniture
        /// tracking, but only the state authority saves, since its snapshot is the one that counts.
        /// </summary>
        private void OnStatisticsSnapshotLifetimeChanged()
        {
            if (!IsInitialized())
            {
                return;
            }

            _signalBus.Fire(new StatisticsChangedSignal());
            HandleFurnitureCountUpdate();

            if (!HasStateAuthority)
            {
                return;
            }

            _persistence.SetStatisticsSnapshotLifetime(StatisticsSnapshotLifetime);
        }

        /// <summary>
        /// Reports furniture counts to StatsUpdater only when they rise. The dictionary holds the
        /// last reported count per string id and is created on first use. A drop is never stored,
        /// so going from 3 chairs to 2 and back to 3 reports nothing new, while reaching 4 reports
        /// 4.
        /// </summary>
        private void HandleFurnitureCountUpdate()
        {
            if (_previousFurnitureCountsForStats == null)
            {
                _previousFurnitureCountsForStats = new Dictionary<string, int>();
            }

            foreach (var furnitureIdCountPair in StatisticsSnapshotLifetime.FurnitureInShop)
            {
                // Keys in the networked dictionary are byte ids, while StatsUpdater and the local
                // dictionary use string ids.
                var furnitureId = furnitureIdCountPair.Key.ToFurnitureStringId();
                if (
                    !_previousFurnitureCountsForStats.TryGetValue(
                        furnitureId,
                        out int previousAmount
                    )
                    || previousAmount < furnitureIdCountPair.Value
                )
                {
                    // We only fire a signal about the increase
                    StatsUpdater.Instance.TrackFurnitureInStore(
                        furnitureId,
                        furnitureIdCountPair.Value
                    );

                    _previousFurnitureCountsForStats[furnitureId] = furnitureIdCountPair.Value;
                }
            }
        }

        /// <summary>
        /// Same pattern as the lifetime handler: signal on every initialized peer, save only on the
        /// state authority.
        /// </summary>
        private void OnStatisticsSnapshot_UnlockedLicensesLifetimeChanged()
        {
            if (!IsInitialized())
            {
                return;
            }

            _signalBus.Fire(new StatisticsChangedSignal());

            if (!HasStateAuthority)
            {
                return;
            }

            _persistence.SetStatisticsSnapshot_UnlockedLicensesLifetime(
                StatisticsSnapshot_UnlockedLicensesLifetime
            );
        }

        /// <summary>
        /// Signal on every initialized peer, save only on the state authority.
        /// </summary>
        private void OnStatisticsSnapshot_UnlockedExtensionProgressionsLifetimeChanged()
        {
            if (!IsInitialized())
            {
                return;
            }

            _signalBus.Fire(new StatisticsChangedSignal());

            if (!HasStateAuthority)
            {
                return;
            }

            _persistence.SetStatisticsSnapshot_UnlockedExtensionProgressionLifetime(
                StatisticsSnapshot_UnlockedExtensionProgressionsLifetime
            );
        }

        /// <summary>
        /// Signal on every initialized peer, save only on the state authority.
        /// </summary>
        private void OnStatisticsSnapshotTodayChanged()
        {
            if (!IsInitialized())
            {
                return;
            }

            _signalBus.Fire(new StatisticsChangedSignal());

            if (!HasStateAuthority)
            {
                return;
            }

            _persistence.SetStatisticsSnapshotToday(StatisticsSnapshotToday);
        }

        /// <summary>
        /// Signal on every initialized peer, save only on the state authority.
        /// </summary>
        private void OnStatisticsSnapshot_UnlockedLicensesTodayChanged()
        {
            if (!IsInitialized())
            {
                return;
            }

            _signalBus.Fire(new StatisticsChangedSignal());

            if (!HasStateAuthority)
            {
                return;
            }

            _persistence.SetStatisticsSnapshot_UnlockedLicensesToday(
                StatisticsSnapshot_UnlockedLicensesToday
            );
        }

        /// <summary>
        /// Signal on every initialized peer, save only on the state authority.
        /// </summary>
        private void OnStatisticsSnapshot_UnlockedExtensionProgressionsTodayChanged()
        {
            if (!IsInitialized())
            {
                return;
            }

            _signalBus.Fire(new StatisticsChangedSignal());

            if (!HasStateAuthority)
            {
                return;
            }

            _persistence.SetStatisticsSnapshot_UnlockedExtensionProgressionsToday(
                StatisticsSnapshot_UnlockedExtensionProgressionsToday
            );
        }

        /// <summary>
        /// Each Track method that checks HasStateAuthority changes state only on the authority
        /// peer; on other peers the call does nothing.
        /// </summary>
        public void TrackArticleNotFound()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.ArticleNotFound++;
        }

        public void TrackArticleWasTooExpensive()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.ArticleTooExpensive++;
        }

        public void TrackXp(int xp)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.Xp += xp;
        }

        public void TrackShopLevelUp()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.ShopLevelUps++;
        }

        /// <summary>
        /// One sale counts as one customer, and cents goes into income, so a sale of 250 cents
        /// raises Income by 250 and Customers by 1.
        /// </summary>
        public void TrackSale(int cents)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.Customers++;
            StatisticsSnapshotToday.Income += cents;
        }

        /// <summary>
        /// Adds to income but, unlike TrackSale, does not count a customer.
        /// </summary>
        public void TrackClickAndCollectDelivery(int cents)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.Income += cents;
        }

        /// <summary>
        /// amount is the number of articles ordered and cents their total cost; they feed separate
        /// counters.
        /// </summary>
        public void TrackArticleCosts(
            int cents,
            int amount
        )
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.ArticlesOrdered += amount;
            StatisticsSnapshotToday.ArticleCosts += cents;
        }

        public void TrackFurnitureCosts(int cents)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.FurnitureCosts += cents;
        }

        /// <summary>
        /// Records each id at most once per day. Once the list holds as many ids as its Capacity,
        /// further ids are dropped without error.
        /// </summary>
        public void TrackExtensionProgressionId(string id)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            if (StatisticsSnapshot_UnlockedExtensionProgressionsToday.UnlockedExtensionProgressionIds.Contains(
                    id
                )
                || StatisticsSnapshot_UnlockedExtensionProgressionsToday.UnlockedExtensionProgressionIds.Count
                >= StatisticsSnapshot_UnlockedExtensionProgressionsToday.UnlockedExtensionProgressionIds.Capacity
            )
            {
                return;
            }

            StatisticsSnapshot_UnlockedExtensionProgressionsToday.UnlockedExtensionProgressionIds.Add(
                id
            );
        }

        /// <summary>
        /// Same rule as TrackExtensionProgressionId: no duplicates, and ids beyond the list's
        /// Capacity are dropped.
        /// </summary>
        public void TrackLicenseId(string id)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            if (StatisticsSnapshot_UnlockedLicensesToday.UnlockedLicenseIds.Contains(id)
                || StatisticsSnapshot_UnlockedLicensesToday.UnlockedLicenseIds.Count
                >= StatisticsSnapshot_UnlockedLicensesToday.UnlockedLicenseIds.Capacity
            )
            {
                return;
            }

            StatisticsSnapshot_UnlockedLicensesToday.UnlockedLicenseIds.Add(id);
        }

        public void TrackExtensionCosts(int cents)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.ExtensionCosts += cents;
        }

        public void TrackWorkerCosts(int cents)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.WorkerCosts += cents;
        }

        /// <summary>
        /// Each call adds one to the numeric UnlockedLicenses counter, separately from the id list
        /// kept by TrackLicenseId.
        /// </summary>
        public void TrackLicenseCosts(int cents)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.UnlockedLicenses++;
            StatisticsSnapshotToday.LicenseCosts += cents;
        }

        public void TrackChangeGiven(int cents)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.ChangeGiven += cents;
        }

        public void TrackAdvertisementEarnings(int cents)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.AdvertisementEarnings += cents;
        }

        public void TrackCashPayment()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.CashPayments++;
        }

        public void TrackArticleScan()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.ScannedArticles++;
        }

        public void TrackCardPayment()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.CardPayments++;
        }

        /// <summary>
        /// Skips a null article or one whose network Object is null. The count is read and written
        /// back: an article already at 3 becomes 4, and one not yet in the dictionary becomes 1.
        /// </summary>
        public void TrackSoldArticle(ArticleInStore articleInStore)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            if (articleInStore == null || articleInStore.Object == null)
            {
                return;
            }

            int soldAmount = 0;
            var articleId = articleInStore.ArticleByteId;

            if (StatisticsSnapshotToday.SoldArticles.TryGet(
                    articleId,
                    out int alreadyKnownSoldArticlesCount
                ))
            {
                soldAmount = alreadyKnownSoldArticlesCount;
            }

            StatisticsSnapshotToday.SoldArticles.Set(
                articleId,
                soldAmount + 1
            );
        }

        /// <summary>
        /// Same counting as TrackSoldArticle, for callers holding a string id. The id is converted
        /// to the byte id used as the dictionary key.
        /// </summary>
        public void TrackSoldArticleById(
            string articleId
        )
        {
            if (!HasStateAuthority)
            {
                return;
            }

            int soldAmount = 0;
            var articleByteId = articleId.ToArticleByteId();
        
            if (StatisticsSnapshotToday.SoldArticles.TryGet(
                    articleByteId,
                    out int alreadyKnownSoldArticlesCount
                ))
            {
                soldAmount = alreadyKnownSoldArticlesCount;
            }

            StatisticsSnapshotToday.SoldArticles.Set(
                articleByteId,
                soldAmount + 1
            );
        }

        public void TrackArticlePlacement()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.ArticlesPlaced++;
        }

        public void TrackPriceSet()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotToday.PricesSet++;
        }

        /// <summary>
        /// Rebuilds the lifetime furniture counts from scratch by scanning the scene for
        /// FurnitureInStore objects, so removed furniture drops out of the counts. Entries with a
        /// null network Object or a blank id are skipped. Two chairs and a table give chair 2 and
        /// table 1.
        /// </summary>
        public void UpdateFurnitureCount()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            // Clearing first keeps repeated calls from counting the same furniture twice.
            StatisticsSnapshotLifetime.FurnitureInShop.Clear();
            foreach (var furniture in UnityEngine.Object.FindObjectsOfType<FurnitureInStore>())
            {
                if (furniture == null || furniture.Object == null)
                {
                    continue;
                }

                var furnitureId = furniture.FurnitureId.Value;
                if (string.IsNullOrWhiteSpace(furnitureId))
                {
                    continue;
                }

                var furnitureByteId = furnitureId.ToFurnitureByteId();

                var count = 0;
                if (StatisticsSnapshotLifetime.FurnitureInShop.TryGet(
                        furnitureByteId,
                        out int alreadyKnownFurnitureCount
                    ))
                {
                    count = alreadyKnownFurnitureCount;
                }

                StatisticsSnapshotLifetime.FurnitureInShop.Set(
                    furnitureByteId,
                    count + 1
                );
            }
        }

        public void TrackInvoiceLateFee(int lateFee)
        {
            StatisticsSnapshotToday.InvoiceLateFees += lateFee;
        }

        public void TrackInvoicedCosts(int invoicedCosts)
        {
            StatisticsSnapshotToday.InvoicedCosts += invoicedCosts;
        }

        /// <summary>
        /// Order matters: today is added into lifetime before it is replaced by an empty snapshot,
        /// or the day's numbers would be lost.
        /// </summary>
        public void ResetDailyStatistics()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            StatisticsSnapshotLifetime = StatisticsSnapshotLifetime + StatisticsSnapshotToday;
            StatisticsSnapshotToday = new StatisticsSnapshot();
        }

        /// <summary>
        /// Today's numbers only, without lifetime.
        /// </summary>
        public StatisticsSnapshot GetDailyStatisticsSnapshot()
        {
            return StatisticsSnapshotToday;
        }

        public StatisticsSnapshot_UnlockedLicenses GetDailyStatisticsSnapshot_UnlockedLicenses()
        {
            return StatisticsSnapshot_UnlockedLicensesToday;
        }

        public StatisticsSnapshot_UnlockedExtensionProgressions GetDailyStatisticsSnapshot_UnlockedExtensionProgressions()
        {
            return StatisticsSnapshot_UnlockedExtensionProgressionsToday;
        }

        /// <summary>
        /// Sums lifetime and today, so the totals include the day in progress while the stored
        /// lifetime snapshot stays unchanged until ResetDailyStatistics.
        /// </summary>
        public StatisticsSnapshot GetCompleteStatisticsSnapshot()
        {
            return StatisticsSnapshotLifetime + StatisticsSnapshotToday;
        }

        public StatisticsSnapshot_UnlockedLicenses GetCompleteStatisticsSnapshot_UnlockedLicenses()
        {
            return StatisticsSnapshot_UnlockedLicensesLifetime
                + StatisticsSnapshot_UnlockedLicensesToday;
        }

        public StatisticsSnapshot_UnlockedExtensionProgressions GetCompleteStatisticsSnapshot_UnlockedExtensionProgressions()
        {
            return StatisticsSnapshot_UnlockedExtensionProgressionsLifetime
                + StatisticsSnapshot_UnlockedExtensionProgressionsToday;
        }
        
        /// <summary>
        /// Injected by Zenject and used only by the change handlers.
        /// </summary>
        [Inject] private SignalBus _signalBus;
        [Inject] private Persistence _persistence;

        /// <summary>
        /// String-id keyed record of the furniture counts last sent to StatsUpdater; a plain field
        /// kept on each peer, not a networked one.
        /// </summary>
        private Dictionary<
            string,
            int
        > _previousFurnitureCountsForStats;
    }

    /// <summary>
    /// Carries no data, so receivers must read the values they need from Statistics.
    /// </summary>
    public class StatisticsChangedSignal
    {
    }
}
