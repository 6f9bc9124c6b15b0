/*
 * Static Quantum Console commands that change the running store for testing. Most commands look up
 * a scene singleton and return silently when it is absent; a few log an error instead. They then
 * add money, days or statistics, move the clock, change prices, seed invoice data, create a
 * click-and-collect order or drive the desk pointer. The only state held here is a public
 * unlockAllInShop flag, paired with an event raised on each toggle. Parameters have defaults, so
 * most commands run with no arguments, and TrackSoldArticlesAsync keeps running after its first
 * await.
 */
using System.Threading.Tasks;
using _scripts._by_scene._store._advertisement;
using _scripts._by_scene._common._achievements;
using _scripts._by_scene._store._common._demo;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._by_scene._store._invoices;
using _scripts._by_scene._store._invoices._statistics;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._quest._pointers;
using _scripts._by_scene._store._statistics;
using _scripts._by_scene._store._time;
using _scripts._by_scene._store._tutorial;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLogging;
using QFSW.QC;
using Zenject;
using UnityEngine;
using UnityEngine.Events;
using Time = _scripts._by_scene._store._time.Time;
using _scripts._by_scene._store._click_and_collect;

namespace _scripts._by_scene._store
{
    /// <summary>
    /// Being static, the commands need no instance and reach the game only through the Instance
    /// properties they call.
    /// </summary>
    public static class DebugCommands
    {
        /// <summary>
        /// Raised with no arguments after every toggle, so listeners must read unlockAllInShop to
        /// learn the new value.
        /// </summary>
        public static UnityEvent unlockAllInShopChanged = new UnityEvent();
        /// <summary>
        /// Starts false and is flipped only by UnlockAllInShop in this class; nothing here saves
        /// it.
        /// </summary>
        public static bool unlockAllInShop = false;
        
        [Command]
        public static void AddMoney(int euro = 1000)
        {
            // Unity's implicit bool conversion treats a missing or destroyed singleton as false,
            // so the command does nothing instead of throwing.
            if (!Money.Instance)
            {
                return;
            }

            // Money is held in cents, so the default 1000 euro adds 100000. The product is int
            // arithmetic, so a euro above 21,474,836 overflows, and a negative value subtracts.
            Money.Instance.Cents += euro * 100;
        }
        
        [Command]
        public static void ToggleAnzuAdStats()
        {
            if (!Anzu.Instance)
            {
                return;
            }

            Anzu.Instance.ToggleAdStats();
        }

        [Command]
        public static void FluctuatePrices()
        {
            if (!DailyPriceChanges.Instance)
            {
                return;
            }

            DailyPriceChanges.Instance.Calculate();
        }

        [Command]
        public static void ResetTutorials()
        {
            // There is no guard because TutorialTracker is called statically, so this command
            // works without any scene singleton.
            TutorialTracker.Reset();
            SLog.Debug("Tutorials have been reset.");
        }

        [Command]
        private static void EndDay()
        {
            if (!Time.Instance)
            {
                return;
            }
            
            // 1199 minutes after midnight is 19:59 (19 × 60 + 59).
            Time.Instance.MinutesSinceMidnight = 1199f;
        }

        [Command]
        private static void UnlockAllInShop()
        {
            // This toggles instead of setting the flag, so running the command twice restores the
            // earlier state.
            unlockAllInShop = !unlockAllInShop;
            unlockAllInShopChanged.Invoke();
        }
        
        [Command]
        private static void UnlockAllInDemo()
        {
            if (!UnlockAllDemoLicences.Instance)
            {
                return;
            }

            UnlockAllDemoLicences.Instance.DoIt();
        }

        [Command]
        private static void AddStatCustomers(int amount = 5)
        {
            if (!Statistics.Instance)
            {
                return;
            }

            // Records amount sales of value 0, one call each; an amount of zero or less records
            // nothing.
            for (var i = 0; i < amount; i++)
            {
                Statistics.Instance.TrackSale(0);
            }
        }
        
        
        [Command]
        private static void AddDay(int amount = 1)
        {
            if(!Day.Instance)
            {
                return;
            }

            // A negative amount moves the day back, and no lower bound is checked here.
            Day.Instance.DayValue += amount;
        }
        
        [Command]
        private static void AddStatShopLevel(int amount = 1)
        {
            if (!Statistics.Instance)
            {
                return;
            }

            // Makes one TrackShopLevelUp call per unit of amount; zero or less does nothing.
            for (var i = 0; i < amount; i++)
            {
                Statistics.Instance.TrackShopLevelUp();
            }
        }

        [Command]
        private static async Task TrackSoldArticlesAsync(string articleInStore = "fruit-apple-red", int amount = 100)
        {
            if (!Statistics.Instance)
            {
                return;
            }

            // Track sold article
            for (var i = 0; i < amount; i++)
            {
                Statistics.Instance.TrackSoldArticleById(articleInStore);
            }

            // The second pass feeds StatsUpdater with a 200 ms pause per article, so the default
            // 100 takes about 20 seconds. The returned Task is handed back at the first await
            // while the loop continues.
            for (var i = 0; i < amount; i++)
            {
                StatsUpdater.Instance.TrackSoldArticle(articleInStore);
                await Task.Delay(200);
            }
        }

        [Command]
        private static void TestInvoices()
        {
            if (!DailyInvoices.Instance)
            {
                return;
            }
            
            // The statistics are filled first. If InvoiceStatistics is missing the helper only
            // logs an error, and AddTestInvoices still runs.
            CreateInvoiceTestDataForToday();
            
            DailyInvoices.Instance.AddTestInvoices();
        }
        
        private static void CreateInvoiceTestDataForToday()
        {
            // Uses an explicit null comparison and logs an error, unlike the silent guards of the
            // commands.
            if (InvoiceStatistics.Instance == null)
            {
                SLog.Error("InvoiceStatistics instance not found. Cannot populate test data.");
                return;
            }
            
            // Add extension data
            InvoiceStatistics.Instance.TrackExtensionCosts("south-1", 100, 30);
            InvoiceStatistics.Instance.TrackExtensionCosts("big-entry", 150, 50);
            InvoiceStatistics.Instance.TrackExtensionCosts("storage", 220, 70);

            // Add furniture power costs
            InvoiceStatistics.Instance.TrackFurniturePowerCost("Server Rack", 25);
            InvoiceStatistics.Instance.TrackFurniturePowerCost("Refrigeration Unit", 20);
            InvoiceStatistics.Instance.TrackFurniturePowerCost("Espresso Machine", 15);
            InvoiceStatistics.Instance.TrackFurniturePowerCost("Industrial Printer", 18);

            // Add disposal data
            InvoiceStatistics.Instance.TrackFurnitureDisposal("Old Desks", 180);
            InvoiceStatistics.Instance.TrackFurnitureDisposal("Conference Table", 240);
            InvoiceStatistics.Instance.TrackFurnitureDisposal("Broken Chairs", 100);
            InvoiceStatistics.Instance.TrackFurnitureDisposal("Unused Workstations", 300);

            InvoiceStatistics.Instance.TrackArticleDisposal("Medium Article Box", 65);
            InvoiceStatistics.Instance.TrackArticleDisposal("Large Articles Box", 80);
            InvoiceStatistics.Instance.TrackArticleDisposal("Defective Electronics", 120);
            InvoiceStatistics.Instance.TrackArticleDisposal("Outdated Marketing Materials", 55);

            // Add delivery data
            InvoiceStatistics.Instance.TrackFurnitureDelivery("Office Chairs", 320);
            InvoiceStatistics.Instance.TrackFurnitureDelivery("Lobby Sofa Set", 420);
            InvoiceStatistics.Instance.TrackFurnitureDelivery("Work Desks", 500);
            InvoiceStatistics.Instance.TrackFurnitureDelivery("Meeting Room Equipment", 600);

            InvoiceStatistics.Instance.TrackArticleDelivery("Bananas", 140);
            InvoiceStatistics.Instance.TrackArticleDelivery("Apples", 160);
            InvoiceStatistics.Instance.TrackArticleDelivery("Coffee", 200);
            InvoiceStatistics.Instance.TrackArticleDelivery("Chocolate", 120);

            SLog.Debug("Test invoices data populated.");
        }

        [Command]
        private static void NewClickAndCollectOrder()
        {
            if (!ClickAndCollectOrders.Instance)
            {
                return;
            }

            // Each run of the command requests one more order through the testing entry point.
            ClickAndCollectOrders.Instance.NewClickAndCollectOrderForTesting();
        }
        
        [Command]
        private static void ResetStatsAndAchievements()
        {
            if (!StatsUpdater.Instance)
            {
                return;
            }
            
            // Goes through StatsUpdater only, so nothing is reset when it is absent, even if
            // Statistics exists.
            StatsUpdater.Instance.ResetStatsAndAchievements();
        }

        [Command]
        private static void PointAtDesk()
        {
            if (WorldSpacePointerTargets.Instance == null)
            {
                Debug.LogError("Pointer instance is not set.");
                return;
            }

            // PointAtDesk and StopPointing both pass PointerContext.Desk, so the pair starts and
            // stops the same context.
            WorldSpacePointerTargets.Instance.PointAtDesk(PointerContext.Desk);
        }

        [Command]
        private static void StopPointing()
        {
            if (WorldSpacePointerTargets.Instance == null)
            {
                Debug.LogError("Pointer instance is not set.");
                return;
            }

            WorldSpacePointerTargets.Instance.StopPointing(PointerContext.Desk);
        }
        
        [Command]
        private static void TestPriceChangesAndResets()
        {
            if (DailyPriceChanges.Instance == null)
            {
                Debug.LogError("DailyPriceChanges instance not found.");
                return;
            }

            DailyPriceChanges.Instance.StartTestSequence();
            Debug.Log("Started price change and reset test sequence. Check console for progress.");
        }
    }
}
