using _scripts._demo;
using Platform;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Steamworks;
using UnityEngine;

namespace _scripts._by_scene._common._achievements
{
    /// <summary>
    /// Scene-bound singleton that turns game events into platform stats, and for some of those
    /// stats also into Steam leaderboard scores. Each tracker does nothing when no achievement
    /// provider is registered. Counters use AddStat, which adds the given amount, while snapshot
    /// values such as days played use SetStat, which replaces the value. Money arrives in cents and
    /// RoundCents converts it to currency units first. Trackers tied to a leaderboard call
    /// UpdateLeaderboard after their AddStat, so the total read back already includes the new
    /// amount.
    /// </summary>
    public class StatsUpdater : SingletonMonoBehaviour<StatsUpdater>
    {
        public void TrackElderly()
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }

            PlatformProvider<IAchievementProvider>.PlatformInstance.AddStat("cashed-up-elderly", 1);
        }

        public void TrackNonProfitArticle()
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }

            PlatformProvider<IAchievementProvider>.PlatformInstance.AddStat("non-profit-article", 1);
        }
        
        public void TrackCashedUpCustomer()
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }

            PlatformProvider<IAchievementProvider>.PlatformInstance.AddStat("cashed-up-customer", 1);
            UpdateLeaderboard("cashed-up-customer", "total-cashed-up-customer");
        }
        
        public void TrackProfit(int profit)
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }

            // TrackProfit(12345) adds 123.45 to "profit", then submits the updated total to
            // "total-profit".
            PlatformProvider<IAchievementProvider>.PlatformInstance.AddStat("profit", RoundCents(profit));
            UpdateLeaderboard("profit", "total-profit");
        }
        
        public void TrackPlayTime(int minutes)
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }

            // Play time is recorded only in demo builds. In full builds this method returns
            // without adding anything.
            if (!Demo.IsDemo)
            {
                return;
            }

            PlatformProvider<IAchievementProvider>.PlatformInstance.AddStat("play-time", minutes);
        }

        public void TrackSoldArticle(string articleStringId)
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }
            
            PlatformProvider<IAchievementProvider>.PlatformInstance.AddStat("sold-articles", 1);
            UpdateLeaderboard("sold-articles", "total-sold-articles");
            
            // A blank or null article id still counts toward the overall "sold-articles" total,
            // but no per-article stat is written. For example, the id "apple" also adds 1 to
            // "sold-apple".
            if (!string.IsNullOrWhiteSpace(articleStringId))
            {
                PlatformProvider<IAchievementProvider>.PlatformInstance.AddStat($"sold-{articleStringId}", 1);
            }
        }

        public void TrackFurnitureInStore(string furnitureStringId, int amount)
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }
            
            // Both the overall stat and the per-furniture stat are overwritten with the same
            // amount.
            PlatformProvider<IAchievementProvider>.PlatformInstance.SetStat("furniture-in-store", amount);
            
            if (!string.IsNullOrWhiteSpace(furnitureStringId))
            {
                PlatformProvider<IAchievementProvider>.PlatformInstance.SetStat($"furniture-{furnitureStringId}", amount);
            }
        }
        
        public void TrackDaysPlayed(int day)
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }
            
            PlatformProvider<IAchievementProvider>.PlatformInstance.SetStat("days-played", day);
        }
        
        public void TrackMaximumDailyProfit(int profit)
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }

            PlatformProvider<IAchievementProvider>.PlatformInstance.SetStat("maximum-daily-profit", RoundCents(profit));
        }
        
        public void TrackAdvertisementIncome(int income)
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }

            PlatformProvider<IAchievementProvider>.PlatformInstance.AddStat("advertisement-income", RoundCents(income));
            UpdateLeaderboard("advertisement-income", "total-advertisement-income");
        }
        
        public void TrackClickAndCollectIncome(int income)
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }

            PlatformProvider<IAchievementProvider>.PlatformInstance.AddStat("click-and-collect-income", RoundCents(income));
            UpdateLeaderboard("click-and-collect-income", "total-click-and-collect-income");
        }
        
        public void TrackDailyConcurrentWorkers(int workers)
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }
            
            PlatformProvider<IAchievementProvider>.PlatformInstance.SetStat("daily-concurrent-workers", workers);
        }
        
        public void TrackInvoicesReceived()
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }

            PlatformProvider<IAchievementProvider>.PlatformInstance.AddStat("invoices-received", 1);
        }
        
        public void TrackExtensionProgression(string id)
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }

            // The stat name is "extension-" followed by the id. The id "bakery" gives
            // "extension-bakery".
            PlatformProvider<IAchievementProvider>.PlatformInstance.AddStat("extension-" + id, 1);
        }
        
        /// <summary>
        /// ContextMenu makes this reset callable from the component's inspector menu.
        /// </summary>
        [ContextMenu("Reset Stats And Achievements")]
        public void ResetStatsAndAchievements()
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }

            PlatformProvider<IAchievementProvider>.PlatformInstance.ResetStatsAndAchievements();
        }

        protected override bool ShouldDestroyOnLoad() => true;

        /// <summary>
        /// Reads the provider's current float total for statId and submits it to the named Steam
        /// leaderboard, creating a descending numeric board if none exists. It returns without
        /// submitting when the Steam client isn't valid or the board can't be found or created. The
        /// cast truncates the total: 123.45 is submitted as 123.
        /// </summary>
        private async void UpdateLeaderboard(string statId, string leaderboardId)
        {
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }

            var statTotal = PlatformProvider<IAchievementProvider>.PlatformInstance.GetStatFloat(statId);
            // We just want to use steam. When used with epic and ea, we do nothing.
            if (!SteamClient.IsValid)
            {
                return;
            }
            var leaderboard = await SteamUserStats.FindOrCreateLeaderboardAsync(
                leaderboardId,
                Steamworks.Data.LeaderboardSort.Descending,
                Steamworks.Data.LeaderboardDisplay.Numeric);
            if (leaderboard == null)
            {
                return;
            }

            await leaderboard.Value.SubmitScoreAsync((int)statTotal);
        }
        
        /// <summary>
        /// Divides by 100 and rounds to two decimals. For example, 250 cents becomes 2.5 and -1999
        /// becomes -19.99.
        /// </summary>
        private float RoundCents(int cents)
        {
            return (float)System.Math.Round(cents / 100f, 2);
        }
    }
}
