/*
 * Networked list entry for one click-and-collect order. Its hash, order time, up to six articles,
 * parent container and accepted flag are replicated. Each change fires a render callback that
 * refreshes the label, moves the entry under its container or switches between the new and
 * processing pills. Clicking the entry sends a selection RPC through the local player, and the
 * details panel reads the entry to show the order and work out its payout.
 */
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._common._networking;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._common;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleUiKit.Core.Select.Effects;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._computer._click_and_collect_application
{
    public class ClickAndCollectItem : NetworkBehaviourInStore, UnityEngine.EventSystems.IPointerDownHandler, IItem
    {
        /// <summary>
        /// Multiplier applied to every article's price in CalculateSum.
        /// </summary>
        public const float CLICK_AND_COLLECT_BONUS = 1.5f;
        public const float CLICK_AND_COLLECT_ALL_CORRECT_BONUS = 1.5f;

        [SerializeField] private TMP_Text nameText;
        [SerializeField] private GameObject pillWithNewIndicator;
        [SerializeField] private GameObject pillWithProcessingIndicator;
        
        [Networked]
        [OnChangedRender(nameof(OnClickAndCollectOrderTimeChanged))]
        public int ClickAndCollectOrderTime { get; set; }
        
        [Networked]
        [OnChangedRender(nameof(OnClickAndCollectHashChanged))]
        public NetworkString<_8> ClickAndCollectHash { get; set; }
        
        /// <summary>
        /// Capacity(6) limits the replicated list to six article lines.
        /// </summary>
        [Networked, Capacity(6)]
        [OnChangedRender(nameof(OnClickAndCollectArticleListChanged))]
        public NetworkLinkedList<ClickAndCollectArticle> ClickAndCollectArticleList { get; }
        
        [Networked]
        [OnChangedRender(nameof(OnContainerForClickAndCollectItemsChanged))]
        public ContainerForClickAndCollectItems ContainerForClickAndCollectItems { get; set; }

        [Networked]
        [OnChangedRender(nameof(OnAcceptedChanged))]
        public NetworkBool Accepted { get; set; }

        [InjectOptional] private FusionCore _fusionCore;

        /// <summary>
        /// Replays the change handlers once so the label, parent and pills match any state that was
        /// set before initialization. The hash and time handlers need no replay because the list
        /// and accepted handlers also call UpdateUi.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            OnClickAndCollectArticleListChanged();
            OnContainerForClickAndCollectItemsChanged();
            OnAcceptedChanged();
        }

        private List<ISelectEffect> _selectEffects;
        
        /// <summary>
        /// Collects the ISelectEffect components on first use and reuses that list for every later
        /// select and deselect.
        /// </summary>
        private void InitializeIfNecessary()
        {
            if (_selectEffects != null)
            {
                return;
            }
            _selectEffects = GetComponents<ISelectEffect>().ToList();
        }

        private void OnAcceptedChanged()
        {
            pillWithNewIndicator.SetActive(!Accepted);
            pillWithProcessingIndicator.SetActive(Accepted);
            UpdateUi();
            
            // The details panel is found through the parent application. It is refreshed only when
            // it is currently showing this item, so other selections are not redrawn.
            var clickAndCollectItemDetails = GetComponentInParent<ClickAndCollectApplication>()?.GetComponentInChildren<ClickAndCollectItemDetails>();
            if (clickAndCollectItemDetails && 
                clickAndCollectItemDetails.ClickAndCollectItem == this)
            {
                clickAndCollectItemDetails.ClickAndCollectItemAcceptedHasChanged();
            }
        }

        private void OnClickAndCollectArticleListChanged()
        {
            UpdateUi();
        }
        
        private void OnClickAndCollectHashChanged()
        {
            UpdateUi();
        }
        
        private void OnClickAndCollectOrderTimeChanged()
        {
            UpdateUi();
        }
        
        private void OnContainerForClickAndCollectItemsChanged()
        {
            // Moves this entry's transform under the container held in the networked property, so
            // every peer shows it in the same list.
            MoveToNewParent.MoveUiElement(transform, ContainerForClickAndCollectItems);
        }
        
        private void UpdateUi()
        {
            nameText.text = ClickAndCollectHash.Value;
        }

        public string GetClickAndCollectHash()
        {
            return ClickAndCollectHash.Value;
        }

        public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Selection is not changed locally. It is requested through an RPC on the local
            // player's PlayerShopRPC component, which receives the owning application and this
            // item.
            _fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>()
                .RPC_SelectClickAndCollectItem(GetComponentInParent<ClickAndCollectApplication>(), this);
        }

        /// <summary>
        /// Multiplies amount by unit price by 1.5 for each article, adds the results as floats and
        /// truncates the total toward zero. For example, 3 articles at 7 give 31.5, which is
        /// returned as 31. An empty list returns 0.
        /// </summary>
        public int CalculateSum()
        {
            var sum = 0f;
            
            foreach (var a in ClickAndCollectArticleList)
            {
                sum += a.Amount * a.PricePerArticle * CLICK_AND_COLLECT_BONUS;
            }

            return (int)sum;
        }

        public override void Despawned(NetworkRunner runner, bool hasState)
        {
            // Clears the details selection if it points at this item, so the panel does not keep
            // showing a despawned object; a parent application must exist at this point.
            GetComponentInParent<ClickAndCollectApplication>().ResetSelectionIfThis(this);
        }
        
        /// <summary>
        /// Explicit IItem member that exposes the Fusion network object.
        /// </summary>
        NetworkObject IItem.Object => base.Object;

        /// <summary>
        /// Passing withSound as false changes the selection without playing the 2D select sound.
        /// </summary>
        public void Select(bool withSound = true)
        {
            InitializeIfNecessary();

            _selectEffects.ForEach(s => s.Select());

            if (withSound)
            {
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/Select Selectable",
                    randomPitch: true);
            }
        }

        public void DeselectImmediate()
        {
            InitializeIfNecessary();
            
            _selectEffects.ForEach(s => s.DeselectImmediate());
        }
    }
}
