/*
 * Computes how many articles a customer may take on one shopping trip. It starts from the
 * balancing asset's hard minimum and adds bonuses for the number of cash registers, the number of
 * available articles and the number of unlocked extensions. It then scales the result by a morning
 * multiplier and a peak-hour multiplier chosen by the in-game hour, and clamps it between the hard
 * minimum and a maximum that is capped at 40. OnInitializeInStore must pick the balancing asset
 * before Calculate runs; otherwise Calculate returns 0. The log helper is called only when the
 * result differs from the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._time;
using _scripts._save_system;
using Produktivkeller.SimpleLogging;
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.Customer;
using JaldaLor.ShopSimulatorModding.License;
using UnityEngine;
using Zenject;
using Time = _scripts._by_scene._store._time.Time;

namespace _scripts._by_scene._store._customer
{
    public class ArticleLimitPerShoppingTrip : MonoBehaviourInStore
    {
        /// <summary>
        /// Used only when the content provider supplies no balancing asset of its own.
        /// </summary>
        [SerializeField]
        private ArticleLimitPerShoppingTripBalancing articleLimitPerShoppingTripBalancingFallback = null!;

        [Inject]
        private Persistence _persistence;
        
        /// <summary>
        /// Both lists are replaced on every Calculate call, so they reflect the store at the time
        /// of the last calculation.
        /// </summary>
        private List<CashRegisterInStore> _cashRegisters = [];
        private List<Article> _availableArticles = [];
        private ArticleLimitPerShoppingTripBalancing _articleLimitPerShoppingTripBalancing = null!;

        /// <summary>
        /// Starts at 0, so the first nonzero result counts as a change and reaches the log helper.
        /// </summary>
        private int _previousItemLimit;
        /// <summary>
        /// With this set to false, LogItemLimitCalculation writes nothing.
        /// </summary>
        private static readonly bool LogsEnabled = false; 

        protected override void OnInitializeInStore()
        {
            // The provider's asset is tested through its implicit bool conversion and fetched a
            // second time when it passes; otherwise the serialized fallback is used.
            _articleLimitPerShoppingTripBalancing = contentProvider.GetArticleLimitPerShoppingTripBalancing()
                ? contentProvider.GetArticleLimitPerShoppingTripBalancing()
                : articleLimitPerShoppingTripBalancingFallback;
        }

        public int Calculate()
        {
            // Without a balancing asset there is no minimum to clamp to, so 0 is returned
            // directly.
            if (!_articleLimitPerShoppingTripBalancing)
            {
                return 0;
            }

            // The lists are refreshed first so that registers built and articles unlocked since
            // the last call are counted.
            UpdateCashRegisters();
            UpdateAvailableArticles();

            // Calculate the item limit
            int itemLimit = _articleLimitPerShoppingTripBalancing.GetHardMinimum();

            // Adjust based on various factors
            int cashRegisterAdjustment = GetCashRegisterAdjustment();
            itemLimit += cashRegisterAdjustment;

            int availableArticlesAdjustment = GetAvailableArticlesAdjustment();
            itemLimit += availableArticlesAdjustment;

            int unlockedExtensionsAdjustment = GetUnlockedExtensionsAdjustment();
            itemLimit += unlockedExtensionsAdjustment;

            // The hour is truncated, so 725 minutes after midnight gives hour 12.
            int currentHourGameTime = (int)(Time.Instance.MinutesSinceMidnight / 60);

            // Special time adjustments
            int morningAdjustment = ApplyMorningMultiplier(currentHourGameTime, ref itemLimit);
            // The peak multiplier scales the limit that the morning multiplier has already scaled.
            // Hours 11 and 12 receive both: 10 × 1.5 = 15, then 15 × 0.8 = 12.
            int peakHourAdjustment = ApplyPeakHourMultiplier(currentHourGameTime, ref itemLimit);

            // Clamp to min and max values
            int hardMaximum = _articleLimitPerShoppingTripBalancing.GetHardMaximum() == -1
                ? Int32.MaxValue
                : _articleLimitPerShoppingTripBalancing.GetHardMaximum();

            // A balancing maximum of -1 means no limit of its own, but the cap of 40 still
            // applies.
            hardMaximum = Mathf.Min(hardMaximum, 40);
            itemLimit = Mathf.Clamp(itemLimit,
                _articleLimitPerShoppingTripBalancing.GetHardMinimum(),
                hardMaximum);

            // Log only when limit changes
            if (itemLimit != _previousItemLimit)
            {
                LogItemLimitCalculation(
                    itemLimit,
                    currentHourGameTime,
                    cashRegisterAdjustment,
                    availableArticlesAdjustment,
                    unlockedExtensionsAdjustment,
                    morningAdjustment,
                    peakHourAdjustment);

                _previousItemLimit = itemLimit;
            }

            return itemLimit;
        }

        private int GetCashRegisterAdjustment()
        {
            // Each register adds a fixed amount. For example, 3 registers at 2 items each add 6.
            return _cashRegisters.Count * _articleLimitPerShoppingTripBalancing.GetAdditionalItemsPerCashRegister();
        }

        private int GetAvailableArticlesAdjustment()
        {
            // Integer division truncates, so 25 articles at one bonus per 10 add 2. The divisor
            // setting must be nonzero.
            return _availableArticles.Count / _articleLimitPerShoppingTripBalancing.GetOneAdditionalArticlePerNumberOfAvailableArticles();
        }

        private int GetUnlockedExtensionsAdjustment()
        {
            // Each unlocked extension recorded in persistence adds a fixed amount.
            return _persistence.GetNumberOfUnlockedExtensions() *
                   _articleLimitPerShoppingTripBalancing.GetAdditionalItemsPerExtension();
        }

        /// <summary>
        /// Covers hours 9 through 13 inclusive and returns the gain. The cast truncates, so 10 ×
        /// 1.25 = 12.5 becomes 12, and 2 is returned.
        /// </summary>
        private int ApplyMorningMultiplier(int hour, ref int itemLimit)
        {
            if (hour < 9 || hour > 13)
            {
                return 0;
            }

            int previousLimit = itemLimit;
            itemLimit = (int)(itemLimit * _articleLimitPerShoppingTripBalancing.GetMorningMultiplier());
            return itemLimit - previousLimit;
        }

        /// <summary>
        /// Returns the old limit minus the new one, so a shrinking multiplier gives a positive
        /// number; the log prints it after a minus sign. For example, 15 × 0.8 = 12 returns 3.
        /// </summary>
        private int ApplyPeakHourMultiplier(int hour, ref int itemLimit)
        {
            if (hour != 11 && hour != 12 && hour != 17 && hour != 18)
            {
                return 0;
            }

            int previousLimit = itemLimit;
            itemLimit = (int)(itemLimit * _articleLimitPerShoppingTripBalancing.GetPeakHourMultiplier());
            return previousLimit - itemLimit;
        }

        private void UpdateCashRegisters()
        {
            _cashRegisters = CashRegisterInStore.All;
        }

        private void UpdateAvailableArticles()
        {
            _availableArticles = GetAvailableArticles();
        }

        private List<Article> GetAvailableArticles()
        {
            var allArticles = contentProvider.GetAllArticles();
            var allLicenses = contentProvider.GetAllLicenses();

            // An article counts if it is available at start, if a license recorded in persistence
            // unlocks it, or if the debug unlock-all flag is set.
            return allArticles.Where(article =>
                              article.IsAvailableAtStart() ||
                              _persistence.IsShopItemUnlockedByLicense(allLicenses, article) ||
                              DebugCommands.unlockAllInShop)
                              .ToList();
        }

        private void LogItemLimitCalculation(
            int itemLimit,
            int hour,
            int cashRegisterAdjustment,
            int availableArticlesAdjustment,
            int unlockedExtensionsAdjustment,
            int morningAdjustment,
            int peakHourAdjustment)
        {
            if (LogsEnabled)
            {
                SLog.Debug("Item Limit Calculation Log\n" +
                           $"Hour: [{hour}]\n" +
                           $"Base Item Limit: [{_articleLimitPerShoppingTripBalancing.GetHardMinimum()}]\n" +
                           $"Cash Register Adjustment: [{cashRegisterAdjustment}]\n" +
                           $"Available Articles Adjustment: [{availableArticlesAdjustment}]\n" +
                           $"Unlocked Extensions Adjustment: [{unlockedExtensionsAdjustment}]\n" +
                           $"Morning Adjustment: [{morningAdjustment}]\n" +
                           $"Peak Hour Adjustment: [-{peakHourAdjustment}]\n" +
                           $"Total Item Limit: [{itemLimit}]");
            }
        }
    }
}
