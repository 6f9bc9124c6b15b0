/*
 * Computes how many customers the store may hold at once; the spawner compares its live customer
 * count against this each frame and on each hour change. The balancing asset chosen at
 * initialization supplies every factor. On days one to three the limit is a small fixed bump over
 * its minimum. From day four it adds terms for cash registers, available articles and unlocked
 * extensions, then scales the sum during peak hours. Calculate refreshes the register and article
 * lists on each call, and the adjustment helpers read those lists only after that refresh.
 */
using System.Collections.Generic;
using System.Linq;
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._time;
using _scripts._save_system;
using Produktivkeller.SimpleLogging;
using Produktivkeller.SimpleTools.Extensions;
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.Customer;
using JaldaLor.ShopSimulatorModding.License;
using UnityEngine;
using Zenject;
using Time = _scripts._by_scene._store._time.Time;

namespace _scripts._by_scene._store._customer
{
    public class CustomerLimit : MonoBehaviourInStore
    {
        [SerializeField]
        private CustomerLimitBalancing customerLimitBalancingFallback;
        [Inject]
        private Persistence _persistence;
        private List<CashRegisterInStore> _cashRegisters;
        private List<Article> _availableArticles;
        private int _previousLimit;
        /// <summary>
        /// Chosen in OnInitializeInStore; while it is unset Calculate returns 0, so no customers
        /// are allowed.
        /// </summary>
        private CustomerLimitBalancing _customerLimitBalancing;
        private static readonly bool LogsEnabled = false;
        
        protected override void OnInitializeInStore()
        {
            // The content provider's balancing wins when present; the serialized fallback is used
            // only if the provider returns none.
            _customerLimitBalancing = contentProvider.GetCustomerLimitBalancing() ? contentProvider.GetCustomerLimitBalancing() : customerLimitBalancingFallback;
        }

        public int Calculate()
        {
            if (!_customerLimitBalancing)
            {
                return 0;
            }
            
            var minimumLimit = _customerLimitBalancing.GetMinimumLimit();
            
            // The first three days skip every other factor: with a minimum of 5, day 2 yields 7
            // whatever registers or articles exist.
            if (Day.Instance.DayValue == 1)
            {
                return minimumLimit + 1;
            }

            if (Day.Instance.DayValue == 2)
            {
                return minimumLimit + 2;
            }

            if (Day.Instance.DayValue == 3)
            {
                return minimumLimit + 3;
            }
            
            UpdateCashRegisters();
            UpdateAvailableArticles();

            var limit = minimumLimit;

            var cashRegisterAdjustment = GetCashRegisterAdjustment();
            limit += cashRegisterAdjustment;

            var availableArticlesAdjustment = GetAvailableArticlesAdjustment();
            limit += availableArticlesAdjustment;

            var unlockedExtensionsAdjustment = GetUnlockedExtensionsAdjustment();
            limit += unlockedExtensionsAdjustment;

            // Truncates in-game minutes to a whole hour, e.g. 690 minutes gives hour 11, which
            // counts as a peak hour.
            var hour = (int)(Time.Instance.MinutesSinceMidnight / 60);
            var peakHourAdjustment = ApplyPeakHourMultiplier(hour, ref limit);

            // Logs only when the result changes, since this runs repeatedly while the value is
            // usually stable.
            if (limit != _previousLimit)
            {
                LogCustomerLimitCalculation(limit, hour, minimumLimit, cashRegisterAdjustment, availableArticlesAdjustment, peakHourAdjustment, unlockedExtensionsAdjustment);
                _previousLimit = limit;
            }

            return limit;
        }

        private int GetCashRegisterAdjustment()
        {
            return _cashRegisters.Count * _customerLimitBalancing.GetAdditionalCustomersPerCashRegister();
        }

        private int GetAvailableArticlesAdjustment()
        {
            // Integer division, so partial groups count nothing: 25 articles with a balancing
            // value of 10 add 2 customers.
            return _availableArticles.Count / _customerLimitBalancing.GetAdditionalCustomersPerNumberOfAvailableArticles();
        }

        private int GetUnlockedExtensionsAdjustment()
        {
            return _persistence.GetNumberOfUnlockedExtensions() * _customerLimitBalancing.GetAdditionalCustomersPerExtension();
        }

        /// <summary>
        /// Scales the already summed limit in place and returns the added amount for logging. The
        /// cast truncates: a limit of 10 with multiplier 1.25 becomes 12 and returns 2. Outside
        /// hours 11, 12, 17 and 18 the limit is untouched and 0 is returned.
        /// </summary>
        private int ApplyPeakHourMultiplier(int hour, ref int limit)
        {
            if (hour is not (11 or 12 or 17 or 18))
            {
                return 0;
            }

            var preMultiplyLimit = limit;
            limit = (int)(limit * _customerLimitBalancing.GetPeakHourMultiplier());

            return limit - preMultiplyLimit;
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
            
            // An article counts if it is available from the start, unlocked by a saved license, or
            // the debug flag unlocks everything.
            return allArticles
                .Where(article => article.IsAvailableAtStart() || _persistence.IsShopItemUnlockedByLicense(allLicenses, article) || DebugCommands.unlockAllInShop)
                .ToList();
        }

        private void LogCustomerLimitCalculation(int limit, int hour, int minimumLimit, int cashRegisterAdjustment, int availableArticlesAdjustment, int peakHourAdjustment, int unlockedExtensionsAdjustment)
        {
            if (LogsEnabled)
            {
                SLog.Debug("Customer Limit Calculation Log\n" +
                           $"Hour: [{hour}]\n" +
                           $"Minimum Limit: [{minimumLimit}]\n" +
                           $"Cash Register Adjustment: [{cashRegisterAdjustment}]\n" +
                           $"Available Articles Adjustment: [{availableArticlesAdjustment}]\n" +
                           $"Peak Hour Adjustment: [{peakHourAdjustment}]\n" +
                           $"Unlocked Extensions Adjustment: [{unlockedExtensionsAdjustment}]\n" +
                           $"Total Limit: [{limit}]");
            }
        }
    }
}
