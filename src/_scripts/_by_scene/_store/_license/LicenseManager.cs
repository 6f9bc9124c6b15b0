/*
 * Tracks, on the server, which still-locked licenses the shop could unlock right now, and answers
 * queries about them. It subscribes to shop level, day, statistics and money signals, then polls
 * until the content provider is initialized before the first recompute. Each of those signals runs
 * the same recompute, which loads the locked licenses once, drops any unlocked since then and
 * caches PlayerShopRPC.CanBuyLicense for the rest. On clients nothing is subscribed or cached, so
 * the query methods report nothing as unlockable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._shop_level;
using _scripts._by_scene._store._statistics;
using _scripts._by_scene._store._time;
using _scripts._save_system;
using JaldaLor.ShopSimulatorModding.License;

namespace _scripts._by_scene._store._license
{
    using Zenject;

    public class LicenseManager : MonoBehaviourInStore
    {
        [Inject] private SignalBus _signalBus;
        [Inject] private FusionCore _fusionCore;
        [Inject] private ContentProvider _contentProvider;
        [Inject] private Persistence _persistence;
        
        private List<License> _licenses;
        /// <summary>
        /// Cached unlockability per license from the last recompute; it stays null until the first
        /// recompute runs.
        /// </summary>
        private Dictionary<License, bool> _licenseCanBeUnlocked;

        private void InitializeIfNecessary()
        {
            // The list is built only on the first call. Later recomputes rely on RemoveAll to
            // prune licenses that have been unlocked since.
            if (_licenses != null)
                return;
            
            _licenses = _contentProvider.GetAllLicenses().Where(l => !_persistence.HasUnlocked(l)).ToList();
            _licenseCanBeUnlocked = new Dictionary<License, bool>();
        }

        protected override void OnInitializeInStore()
        {
            if (!_fusionCore.IsServer)
                return;

            _signalBus.Subscribe<ShopLevelChangedSignal>(OnShopLevelChangedSignal);
            _signalBus.Subscribe<DayChangedSignal>(OnDayChangedSignal);
            _signalBus.Subscribe<StatisticsChangedSignal>(OnStatisticsChangedSignal);
            _signalBus.Subscribe<MoneyChangedSignal>(OnMoneyChangedSignal);
            
            WaitForInitialization();
        }

        /// <summary>
        /// Declared async void so OnInitializeInStore does not wait; it checks every 100 ms until
        /// content is ready and then runs the first recompute.
        /// </summary>
        private async void WaitForInitialization()
        {
            while (!_contentProvider.IsInitialized())
            {
                await Task.Delay(100);
            }
            UpdateLicensesState();
        }

        private void OnMoneyChangedSignal()
        {
            UpdateLicensesState();
        }

        private void OnStatisticsChangedSignal()
        {
            UpdateLicensesState();
        }

        private void OnDayChangedSignal()
        {
            UpdateLicensesState();
        }
        
        private void OnShopLevelChangedSignal()
        {
            UpdateLicensesState();
        }
        
        private void UpdateLicensesState()
        {
            // A signal can arrive before the provider reports that it is initialized; returning
            // here keeps InitializeIfNecessary from building the list too early.
            if (!_contentProvider.IsInitialized())
                return;
            
            InitializeIfNecessary();
            
            // Removed licenses keep their old entry in _licenseCanBeUnlocked. GetUnlockCount and
            // HasLicenseThatCanBeUnlocked filter those entries out with HasUnlocked.
            _licenses.RemoveAll(l => _persistence.HasUnlocked(l));
            foreach (var license in _licenses)
            {
                _licenseCanBeUnlocked[license] = DetermineIfLicenseCanBeUnlocked(license);
            }
        }

        private bool DetermineIfLicenseCanBeUnlocked(License license)
        {
            return PlayerShopRPC.CanBuyLicense(license);
        }

        /// <summary>
        /// Returns false for a license without a cached entry, and for every license before the
        /// first recompute.
        /// </summary>
        public bool CanBeUnlocked(License license)
        {
            if (_licenseCanBeUnlocked == null || !_licenseCanBeUnlocked.ContainsKey(license))
                return false;
            
            return _licenseCanBeUnlocked[license];
        }

        public int GetUnlockCount()
        {
            if (_licenseCanBeUnlocked == null)
                return 0;
            
            // Counts cached licenses that are still locked and marked unlockable; returns 0 before
            // the first recompute.
            return _licenseCanBeUnlocked.Keys.Count(l => !_persistence.HasUnlocked(l) && _licenseCanBeUnlocked[l]);
        }

        /// <summary>
        /// True if any license in the category is still locked and cached as unlockable.
        /// </summary>
        public bool HasLicenseThatCanBeUnlocked(LicenseCategory licenseCategory)
        {
            return licenseCategory.licenses.Any(l => !_persistence.HasUnlocked(l) && CanBeUnlocked(l));
        }
    }
}
