/*
 * Details panel for the construction item currently selected in the construction application.
 * UpdateUi either shows the empty case when no valid item is selected, or fills in the name,
 * price, description and required progressions and then marks the item as selected. It reruns on
 * initialization, on item change and on language change. Unlocking, by key or by call, is sent as
 * an RPC through the local player, and ResetSelection clears the item only on the state authority.
 */
using System.Collections.Generic;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Components;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._computer._shop_application._shop_item_details;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using Fusion;
using JaldaLor.ShopSimulatorModding.Progression;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._computer._construction_application
{
    [NetworkBehaviourWeaved(2)]
    public partial class ConstructionItemDetails : ItemDetails, ILocalized
    {
        [SerializeField] private Case noItemSelectedCase;
        [SerializeField] private Case itemSelectedCase;
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text priceText;
        [SerializeField] private TMP_Text descriptionText;
        [SerializeField] private TMP_Text unlockHeaderText;
        [SerializeField] private TMP_Text unlockText;
        [Inject] private InputService _inputService;

        GameObject ILocalized.gameObject => gameObject;

        protected override void OnInitializeInStore()
        {
            OnConstructionItemChanged();
        }

        protected override void EvaluateInput()
        {
            // The Unlock key does nothing while no item is selected.
            if (!ConstructionItem) return;

            if (_inputService.GetButtonDown(RewiredConsts.Action.Unlock)) Unlock();
        }

        private void OnConstructionItemChanged()
        {
            UpdateUi();
        }

        private void UpdateUi()
        {
            // Any missing piece, including an item without a progression, falls back to the empty
            // case and deselects every entry.
            if (!IsInitialized() || ConstructionItem == null || ConstructionItem.GetExtensionProgression() == null)
            {
                DeselectAllImmediate();
                noItemSelectedCase.ShowImmediate();
                itemSelectedCase.HideImmediate();
                return;
            }

            noItemSelectedCase.HideImmediate();
            itemSelectedCase.ShowImmediate();

            nameText.text = contentLocalization.ResolveExtensionProgressionName(ConstructionItem.GetExtensionProgression());
            // The price comes from the progression and is shown in the store's money format.
            priceText.text = Money.Instance.Format(ConstructionItem.GetExtensionProgression().GetPrice());
            descriptionText.text = contentLocalization.ResolveExtensionProgressionDescription(ConstructionItem.GetExtensionProgression());

            List<ExtensionProgression> requiredExtensionProgressions = ConstructionItem.GetExtensionProgression().GetRequiredExtensionProgressions();

            string extensionProgressionsText = "";

            // A newline goes before each entry except the first, because the text is still blank
            // at that point: requirements A and B give the lines "- A" and "- B".
            foreach (ExtensionProgression extensionProgression in requiredExtensionProgressions)
            {
                if (!string.IsNullOrWhiteSpace(extensionProgressionsText)) extensionProgressionsText += "\n";
                extensionProgressionsText += "- " + contentLocalization.ResolveExtensionProgressionName(extensionProgression);
            }

            unlockText.text = extensionProgressionsText;
            // The requirements header is hidden when the progression needs nothing.
            unlockHeaderText.gameObject.SetActive(!string.IsNullOrWhiteSpace(extensionProgressionsText));

            // The item is marked as selected only after every text is filled.
            Select(ConstructionItem);
        }

        public void Unlock()
        {
            // Uses the inherited fusionCore and passes this panel, not the item, to the RPC.
            fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_Unlock(this);
        }

        public void ResetSelection()
        {
            // Only the state authority may clear the selected item.
            if (!HasStateAuthority) return;
            ConstructionItem = null;
        }

        public void OnLanguageHasChanged()
        {
            // Re-resolves every localized text in the new language.
            UpdateUi();
        }
    }
}
