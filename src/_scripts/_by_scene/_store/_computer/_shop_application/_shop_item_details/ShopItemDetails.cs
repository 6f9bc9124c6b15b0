/*
 * Shows and edits the details of the shop item picked on the store computer: name, prices, box
 * size, description, shelf type, chosen amount with its total, and the automatic restocking state.
 * The selected item, amount, restocking flag and missing-sales count are networked properties.
 * Their change callbacks refresh the matching text, and in the shown code only the state authority
 * writes them, for example resetting the amount to 1 for a new item. Player actions from buttons
 * or gamepad input don't change state here; they play a sound and go through RPCs on the local
 * player's shop RPC component. Price and statistics signals re-run the refresh, and an item that
 * stays selected for a second is recorded as seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using JaldaLor.ShopSimulatorModding.Shop;
using TMPro;
using UnityEngine;
using Zenject;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._price_fluctuation;
using _scripts._by_scene._store._statistics;
using _scripts._save_system;
using _scripts._tools;

namespace _scripts._by_scene._store._computer._shop_application._shop_item_details
{
    public class ShopItemDetails : ItemDetails, ILocalized {
        [SerializeField] private List<GameObject> deactivateForFurniture;
        [SerializeField] private Case noShopItemSelectedCase;
        [SerializeField] private Case shopItemSelectedCase;
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text pricePerBoxText;
        [SerializeField] private TMP_Text pricePerUnitText;
        [SerializeField] private TMP_Text amountPerBoxText;
        [SerializeField] private TMP_Text descriptionText;
        [SerializeField] private TMP_Text amountText;
        [SerializeField] private TMP_Text sumText;
        [SerializeField] private TMP_Text shelfTypeText;
        [SerializeField] private TMP_Text automaticRestockingDescriptionText;
        [SerializeField] private TMP_Text automaticRestockingButtonText;
        /// <summary>
        /// Each OnChangedRender callback refreshes its text when the replicated value changes; the
        /// shown code writes these only on the state authority.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnAmountChanged))] [UnitySerializeField] public int Amount { get; set; }
        [Networked, OnChangedRender(nameof(OnShopItemChanged))] [UnitySerializeField] public ShopItem ShopItem { get; set; }
        /// <summary>
        /// Sales still needed before automatic restocking can be enabled; zero or less means it is
        /// available.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnCountMissingForAutomaticRestockingChanged))] [UnitySerializeField] private int CountMissingForAutomaticRestocking { get; set; }
        [Networked, OnChangedRender(nameof(OnAutomaticRestockingChanged))] [UnitySerializeField] public NetworkBool AutomaticRestocking { get; set; }

        [Inject] private ContentLocalization _contentLocalization;
        [Inject] private SignalBus _signalBus;
        [Inject] private InputService _inputService;
        [Inject] private Persistence _persistence;
        
        protected override void OnInitializeInStore() {
            // Each change callback runs once so the UI matches values replicated before
            // initialization, since the callbacks that check IsInitialized returned early until
            // now.
            OnShopItemChanged();
            OnAmountChanged();
            OnCountMissingForAutomaticRestockingChanged();
            OnAutomaticRestockingChanged();

            // A price change re-runs the full item refresh, which on the state authority also
            // resets the amount to 1.
            _signalBus.Subscribe<PurchasePricesChangedSignal>(OnShopItemChanged);
            _signalBus.Subscribe<MarketPricesChangedSignal>(OnShopItemChanged);
            _signalBus.Subscribe<StatisticsChangedSignal>(OnStatisticsChanged);
        }

        private void OnStatisticsChanged() {
            UpdateAutomaticRestockingCount();
        }
        
        protected override void EvaluateInput() {
            // No input is handled without a selected item, and only the first matching button in
            // the chain acts each frame.
            if (!ShopItem)
                return;

            if (_inputService.GetButtonDown(RewiredConsts.Action.Menu_Element___Minus))
                DecreaseAmount();
            else if (_inputService.GetButtonDown(RewiredConsts.Action.Menu_Element___Plus))
                IncreaseAmount();
            else if (_inputService.GetButtonDown(RewiredConsts.Action.Create))
                Buy();
            else if (_inputService.GetButtonDown(RewiredConsts.Action.List))
                ToggleAutomaticRestocking();
        }

        private void OnAutomaticRestockingChanged() {
            if (!IsInitialized())
                return;
            
            UpdateAutomaticRestockingButtonText();
        }

        private void UpdateAutomaticRestockingButtonText() {
            var buttonText = SingletonMonoBehaviour<LocalizationService>.Instance.ResolveLocalizationKey("automatic-restocking.state.off");
            // While sales are missing, the button shows the off text in disabled color, whatever
            // the actual flag is.
            if (CountMissingForAutomaticRestocking > 0) {
                automaticRestockingButtonText.text = ColorText.Disabled(buttonText);
            }
            else {
                // Otherwise the key suffix follows the flag, and ColorText.Color gets the flag to
                // choose its color.
                var state = (bool)AutomaticRestocking ? "on" : "off";
                buttonText = SingletonMonoBehaviour<LocalizationService>.Instance.ResolveLocalizationKey($"automatic-restocking.state.{state}");
                automaticRestockingButtonText.text = ColorText.Color(buttonText, AutomaticRestocking);
            }
        }

        private void OnCountMissingForAutomaticRestockingChanged() {
            UpdateAutomaticRestockingDescription();
        }

        private void UpdateAutomaticRestockingDescription() {
            if (!IsInitialized())
                return;
            
            // Zero or below counts as available. A positive count is put in bold and passed as the
            // first format argument of the localized sales-missing text.
            if (CountMissingForAutomaticRestocking <= 0) {
                var restockingDescriptionText = SingletonMonoBehaviour<LocalizationService>.Instance.ResolveLocalizationKey("automatic-restocking.description.available");
                automaticRestockingDescriptionText.text = restockingDescriptionText;
            }
            else {
                var restockingDescriptionText = SingletonMonoBehaviour<LocalizationService>.Instance.ResolveLocalizationKey("automatic-restocking.description.sales-missing");
                restockingDescriptionText = string.Format(restockingDescriptionText,
                    BoldText.ApplyTo(CountMissingForAutomaticRestocking.ToString()));
                automaticRestockingDescriptionText.text = restockingDescriptionText;
            }

            // The button text depends on the same count, so it is refreshed together with the
            // description.
            UpdateAutomaticRestockingButtonText();
        }

        private void OnShopItemChanged() {
            if (!IsInitialized())
                return;

            // A new item starts at amount 1. It is set only on the authority, and the value
            // replicates from there.
            if(HasStateAuthority)
                Amount = 1;
            UpdateUi();
            OnAmountChanged();
            // Started on every peer, but the coroutine exits at once when this peer is not the
            // state authority.
            StartCoroutine(MarkAsSeenInAFewSeconds(ShopItem));
        }

        private IEnumerator MarkAsSeenInAFewSeconds(ShopItem shopItem) {
            if (!HasStateAuthority)
                yield break;
            
            // After one second, the item is recorded as seen only if this object and the item
            // still exist and the selection has not moved to another live item.
            yield return new WaitForSeconds(1);
            if (!Object || !shopItem || !shopItem.Object)
                yield break;

            if (ShopItem && ShopItem.Object && ShopItem != shopItem)
                yield break;

            // The article id wins when both are set, and the furniture id is used otherwise. The
            // signal fires even when neither id was tracked.
            if (!string.IsNullOrWhiteSpace(shopItem.ArticleId.Value))
                _persistence.TrackAlreadySeenShopItem(shopItem.ArticleId.Value);
            else if (!string.IsNullOrWhiteSpace(shopItem.FurnitureId.Value))
                _persistence.TrackAlreadySeenShopItem(shopItem.FurnitureId.Value);
            _signalBus.Fire(new AlreadySeenShopItemsChangedSignal());
        }

        private void OnAmountChanged() {
            amountText.text = Amount.ToString();
            // With no item, or no underlying item, the total shows a formatted zero. Otherwise it
            // is the amount times the current price per box: 3 boxes at 12 make 36.
            if (ShopItem == null || ShopItem.GetShopItem() == null) {
                sumText.text = Money.Instance.Format(0);
            }
            else {
                var sum = Amount * DailyPriceChanges.Instance.GetPricePerBox(ShopItem.GetShopItem());
                sumText.text = Money.Instance.Format(sum);
            }
        }

        private void UpdateUi() {
            // When not initialized or with an empty selection, it switches to the empty case and
            // clears the selection highlights.
            if (!IsInitialized() || ShopItem == null || ShopItem.GetShopItem() == null) {
                DeselectAllImmediate();
                noShopItemSelectedCase.ShowImmediate();
                shopItemSelectedCase.HideImmediate();
            }
            else {
                noShopItemSelectedCase.HideImmediate();
                shopItemSelectedCase.ShowImmediate();
                
                // Bold tags are stripped from the localized name for this heading.
                nameText.text = _contentLocalization.ResolveShopItemName(ShopItem.GetShopItem()).Replace("<b>", "").Replace("</b>", "");
                pricePerUnitText.text = Money.Instance.Format(DailyPriceChanges.Instance.GetPricePerUnit(ShopItem.GetShopItem()));
                var isFurniture = ShopItem.GetShopItem().GetShopItemType() == ShopItemType.Furniture;
                // Restocking state is loaded from persistence only on the authority and only for
                // non-furniture items; furniture also deactivates the objects in
                // deactivateForFurniture.
                if (HasStateAuthority && !isFurniture) {
                    AutomaticRestocking = _persistence.IsAutomaticRestockingEnabled(ShopItem.GetShopItem().GetId());
                    UpdateAutomaticRestockingCount();
                }
                foreach (var objectToDeactivate in deactivateForFurniture) {
                    objectToDeactivate.SetActive(!isFurniture);
                }

                pricePerBoxText.text = Money.Instance.Format(DailyPriceChanges.Instance.GetPricePerBox(ShopItem.GetShopItem()));
                amountPerBoxText.text = ShopItem.GetShopItem().GetAmountInBox().ToString() ?? "";
                descriptionText.text = _contentLocalization.ResolveShopItemDescription(ShopItem.GetShopItem());
                if (ShopItem.GetShopItem().GetShelfType() != null)
                    shelfTypeText.text = _contentLocalization.ResolveShelfTypeName(ShopItem.GetShopItem().GetShelfType());
                
                Select(ShopItem);
            }
        }

        private void UpdateAutomaticRestockingCount() {
            // The count is computed only on the state authority; other peers receive it through
            // replication.
            if (!HasStateAuthority)
                return;
            
            if (!ShopItem || !ShopItem.Object || ShopItem.GetShopItem() == null)
                return;

            // Only articles get a missing-sales count. Other types keep the value they had
            // before.
            if (ShopItem.GetShopItem().GetShopItemType() != ShopItemType.Article)
                return;
            
            // The count comes from a static helper on PlayerShopRPC applied to the underlying
            // item.
            CountMissingForAutomaticRestocking =
                PlayerShopRPC.GetMissingSalesCountForAutomaticRestocking(ShopItem.GetShopItem());
        }

        public void IncreaseAmount() {
            // The sound plays locally right away, while the amount change itself is sent as an RPC
            // from the local player's object.
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/Change Amount");
            fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_IncreaseAmount(this);
        }

        public void DecreaseAmount() {
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/Change Amount");
            fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_DecreaseAmount(this);
        }

        public void Buy() {
            // The buy check runs locally first. If it fails, the no-money sound plays and no RPC
            // is sent.
            if (!PlayerShopRPC.CanBuy(this)) {
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/No Money");
                return;
            }
            
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/Buy");
            fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_Buy(this);
        }

        public void ToggleAutomaticRestocking() {
            // Toggling is refused locally while sales are missing, and the no-money sound is
            // reused for that.
            if (CountMissingForAutomaticRestocking > 0) {
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/No Money");
                return;
            }
            
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/Toggle Automatic Restocking");
            fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_ToggleAutomaticRestocking(this);
        }

        public void ResetSelection() {
            // Clearing happens only on the authority. The replicated changes then run the
            // callbacks, which switch the UI to the empty case.
            if (!HasStateAuthority)
                return;

            ShopItem = null;
            AutomaticRestocking = false;
            CountMissingForAutomaticRestocking = 0;
        }

        /// <summary>
        /// After a language switch, all localized texts are refreshed; UpdateUi resolves the name,
        /// description and shelf type again.
        /// </summary>
        public void OnLanguageHasChanged() {
            UpdateAutomaticRestockingDescription();
            UpdateAutomaticRestockingButtonText();
            UpdateUi();
        }

        /// <summary>
        /// Explicit interface implementation that exposes the component's gameObject to ILocalized.
        /// </summary>
        GameObject ILocalized.gameObject => gameObject;
    }
}
