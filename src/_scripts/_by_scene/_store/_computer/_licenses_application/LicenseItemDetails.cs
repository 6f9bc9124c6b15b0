/*
 * Drives the detail panel for the license currently selected in the license list. The selection is
 * a networked LicenseItem reference. UpdateUi re-renders the panel when the selection changes and
 * also on shop level, day, statistics and language signals, because the description embeds live
 * progress values. With no usable selection the panel shows its empty case, and otherwise it shows
 * the name, price and built description. Unlocking, whether triggered by input or called directly,
 * is sent as an RPC through the local player.
 */
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._computer._shop_application._shop_item_details;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._shop_level;
using _scripts._by_scene._store._statistics;
using _scripts._by_scene._store._time;
using Fusion;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using JaldaLor.ShopSimulatorModding.License;
using Zenject;
using ContentProvider = _scripts._by_scene._store._article.ContentProvider;

namespace _scripts._by_scene._store._computer._licenses_application
{
    using UnityEngine;
    using TMPro;

    public class LicenseItemDetails : ItemDetails, ILocalized
    {
        [SerializeField] private Case noItemSelectedCase;

        [SerializeField] private Case itemSelectedCase;

        [SerializeField] private TMP_Text nameText;

        [SerializeField] private TMP_Text priceText;

        [SerializeField] private TMP_Text descriptionText;
        
        [Networked, OnChangedRender(nameof(OnLicenseItemChanged))]
        public LicenseItem LicenseItem { get; set; }

        [Inject] private SignalBus _signalBus;

        [Inject] private InputService _inputService;

        /// <summary>
        /// Subscribes to the signals before the final call, which then renders whatever selection
        /// is already set.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<ShopLevelChangedSignal>(OnShopLevelChangedSignal);
            _signalBus.Subscribe<DayChangedSignal>(OnDayChangedSignal);
            _signalBus.Subscribe<StatisticsChangedSignal>(OnStatisticsChangedSignal);
            OnLicenseItemChanged();
        }

        protected override void EvaluateInput()
        {
            // Input is ignored while nothing is selected.
            if(!LicenseItem) return;
            
            if (_inputService.GetButtonDown(Produktivkeller.SimpleInput.Action.UnlockLicense))
            {
                Unlock();
            }
        }

        private void OnShopLevelChangedSignal()
        {
            UpdateUi();
        }

        private void OnDayChangedSignal()
        {
            UpdateUi();
        }

        private void OnStatisticsChangedSignal()
        {
            UpdateUi();
        }

        private void OnLicenseItemChanged()
        {
            UpdateUi();
        }

        private void UpdateUi()
        {
            // The empty case is used when the component is not initialized, nothing is selected,
            // or the selected item has no resolved license yet.
            if (!IsInitialized() || LicenseItem == null || !LicenseItem.GetLicense())
            {
                DeselectAllImmediate();
                noItemSelectedCase.ShowImmediate();
                itemSelectedCase.HideImmediate();
                return;
            }

            var license = LicenseItem.GetLicense();

            noItemSelectedCase.HideImmediate();
            itemSelectedCase.ShowImmediate();

            // Removes bold tags that the localized name may contain, so the name field shows plain
            // text.
            nameText.text = contentLocalization.ResolveLicenseName(license).Replace("<b>","").Replace("</b>","");
            priceText.text = Money.Instance.Format(license.GetPrice());
            
            // Rebuilt on every refresh, because the requirements section reads the current day and
            // statistics.
            descriptionText.text = LicenseDescriptionBuilder.Build(license, contentProvider, contentLocalization);
            
            Select(LicenseItem);
        }

        public void Unlock()
        {
            fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_Unlock(GetComponentInParent<LicenseApplication>(), this);
        }

        public void ResetSelection()
        {
            // Only the state authority may clear the networked reference. The change then
            // replicates and fires OnLicenseItemChanged, which switches the panel to its empty
            // case.
            if (!HasStateAuthority) return;
            LicenseItem = null;
        }
        
        #region ILocalized implementation

        public void OnLanguageHasChanged()
        {
            UpdateUi();
        }

        #endregion

        /// <summary>
        /// Looks the license up again by the selected item's networked id instead of using the
        /// item's cached license. Returns null when the component is not initialized or the id is
        /// empty.
        /// </summary>
        public License GetLicense()
        {
            if (!IsInitialized() || string.IsNullOrWhiteSpace(LicenseItem.LicenseId.Value))
            {
                return null;
            }
            return contentProvider.GetLicense(LicenseItem.LicenseId.Value);
        }
    }
}
