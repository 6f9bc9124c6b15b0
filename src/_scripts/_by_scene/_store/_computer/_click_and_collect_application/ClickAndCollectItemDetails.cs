/*
 * Details panel for the selected click-and-collect order. The selected item is a replicated
 * property. Whenever it changes, the language changes or the item's accepted flag changes, the
 * panel rebuilds its UI: either an empty case, or the order name, a localized description and an
 * accept button that is hidden once the order is accepted. Accepting goes through an RPC on the
 * local player, and the state-authority peer clears the selection when the item is despawned or
 * gone. Demo builds show a separate case and ignore Accept.
 */
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._computer._shop_application._shop_item_details;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._time;
using _scripts._demo;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._store._computer._click_and_collect_application
{
    public class ClickAndCollectItemDetails : ItemDetails, ILocalized
    {
        private const int AcceptAction = 82;

        [SerializeField] private Case noItemSelectedCase;
        [SerializeField] private Case itemSelectedCase;
        
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descriptionText;
        [SerializeField] private Button acceptButton;
        
        [Networked]
        [OnChangedRender(nameof(OnClickAndCollectItemChanged))]
        public ClickAndCollectItem ClickAndCollectItem { get; set; }

        [SerializeField] private Case fullVersionCase;
        [SerializeField] private Case demoCase;
        
        [Inject] private InputService _inputService;

        /// <summary>
        /// Runs the change handler once so the panel reflects a selection that was replicated
        /// before initialization. It then shows only the case that matches the demo or full build.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            OnClickAndCollectItemChanged();

            if (Demo.IsDemo)
            {
                fullVersionCase.HideImmediate();
                demoCase.ShowImmediate();
            }
            else
            {
                fullVersionCase.ShowImmediate();
                demoCase.HideImmediate();
            }
        }

        private void OnClickAndCollectItemChanged()
        {
            UpdateUi();
        }

        /// <summary>
        /// ItemDetails calls this only while this application is shown to the local interacting
        /// player; with no selection, the accept input is ignored.
        /// </summary>
        protected override void EvaluateInput()
        {
            if (!ClickAndCollectItem)
            {
                return;
            }
            
            if (_inputService.GetButtonDown(AcceptAction))
            {
                Accept();
            }
        }

        private void UpdateUi()
        {
            // Before initialization, or with nothing selected, the list is deselected and the
            // empty case is shown. This is also the path taken after a selection is cleared
            // because its item was despawned.
            if(!IsInitialized() || ClickAndCollectItem == null)
            {
                DeselectAllImmediate();
                noItemSelectedCase.ShowImmediate();
                itemSelectedCase.HideImmediate();
                return;
            }
            
            noItemSelectedCase.HideImmediate();
            itemSelectedCase.ShowImmediate();

            nameText.text = ClickAndCollectItem.GetClickAndCollectHash();
            descriptionText.text = BuildDescription(ClickAndCollectItem);
            // The button appears only for orders that have not been accepted yet.
            acceptButton.gameObject.SetActive(!ClickAndCollectItem.Accepted);

            // Highlights the matching list entry and may scroll the list to it.
            Select(ClickAndCollectItem);
        }

        /// <summary>
        /// Fills a localized template with four arguments in this order: status text, bold
        /// formatted order time, one bullet line per article, and the bold formatted payout. For
        /// example, two articles give two lines of the form "- 2 x name".
        /// </summary>
        private string BuildDescription(ClickAndCollectItem clickAndCollectItem)
        {
            var localizationService = LocalizationService.Instance;
            var template = localizationService.ResolveLocalizationKey("click-and-collect-item-details.description");
            var statusText = localizationService.ResolveLocalizationKey(clickAndCollectItem.Accepted
                ? "click-and-collect-item-details.status.accepted"
                : "click-and-collect-item-details.status.pending");
            var time = BoldText.ApplyTo(_scripts._by_scene._store._time.Time.GetTimeAsFormattedString(clickAndCollectItem.ClickAndCollectOrderTime));
            // There are at most six lines, because the list capacity is six.
            var items = "";
            foreach (var i in clickAndCollectItem.ClickAndCollectArticleList)
            {
                items += $"- {i.Amount} x {contentLocalization.ResolveShopItemName(contentProvider.GetArticle(i.ArticleId.Value))}\n";
            }
            var costs = BoldText.ApplyTo(Money.Instance.Format(clickAndCollectItem.CalculateSum()));
            return string.Format(template, statusText, time, items, costs);
        }

        /// <summary>
        /// Demo builds return early, so orders cannot be accepted there.
        /// </summary>
        public void Accept()
        {
            if (Demo.IsDemo)
            {
                return;
            }
            
            fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_Accept(this);
        }
        
        /// <summary>
        /// Only the state authority writes the networked property. It clears a selection whose
        /// component still exists but no longer has a network object.
        /// </summary>
        public void ResetSelectionIfDoesNotExistAnymore()
        {
            if (!HasStateAuthority)
            {
                return;
            }
            
            if (ClickAndCollectItem && !ClickAndCollectItem.Object)
            {
                ClickAndCollectItem = null;
            }
        }

        /// <summary>
        /// Reached from the item's Despawned through the application. Other peers ignore it, since
        /// only the state authority can write networked properties in Fusion.
        /// </summary>
        public void ResetSelectionIfThis(ClickAndCollectItem clickAndCollectItem)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            if (ClickAndCollectItem == clickAndCollectItem)
            {
                ClickAndCollectItem = null;
            }
        }
        
        GameObject ILocalized.gameObject => gameObject;

        public void OnLanguageHasChanged()
        {
            UpdateUi();
        }
        
        /// <summary>
        /// Called by the selected item when its accepted flag changes, so the status text and the
        /// button stay in step with it.
        /// </summary>
        public void ClickAndCollectItemAcceptedHasChanged()
        {
            UpdateUi();
        }
    }
}
