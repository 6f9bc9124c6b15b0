/*
 * Builds and drives the horizontal strip of shop category entries in the store computer's shop
 * application. On the state-authority peer, initialization spawns one networked entry per category
 * from the content provider, in category order, and hands the first one to the shop application as
 * its selection. While the shop application is open, each update eases the scroll rect toward a
 * target fraction set by ScrollLeft, ScrollRight and ScrollTo, and adapts the scroll buttons and
 * the viewport width to the input type and the content width. Gamepad shoulder buttons pressed by
 * the player holding the interaction target are sent as RPCs on the local player's shop RPC
 * component, passing this selection and the shop application, and GetPreviousElement and
 * GetNextElement cycle through the selectable entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fusion;
using Produktivkeller.SimpleInput;
using JaldaLor.ShopSimulatorModding.Shop;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._tools;

namespace _scripts._by_scene._store._computer._shop_application._shop_category_selection
{
    public class ShopCategorySelection : NetworkBehaviourInStore {
        [SerializeField] private GameObject shopCategorySelectionEntryPrefab;
        [SerializeField] private ScrollRect scrollRect;
        [SerializeField] private ShopApplication shopApplication;
        [SerializeField] private MultiplayerInteractionTarget multiplayerInteractionTarget;
        [SerializeField] private RectTransform content;
        [SerializeField] private List<GameObject> scrollButtons;
        [SerializeField] private Computer computer;

        [Inject] private ContentProvider _contentProvider;
        [Inject] private InputService _inputService;
        [Inject] private InteractionBlocker _interactionBlocker;
        [Inject] private FusionCore _fusionCore;
        
        /// <summary>
        /// Target horizontal scroll position in the 0 to 1 range; OnUpdate eases the scroll rect
        /// toward it instead of jumping.
        /// </summary>
        private float _scrollRectHorizontalPercentage;

        /// <summary>
        /// Entries in spawn order, which is category order. Only built on the state authority, so
        /// elsewhere it stays null and the lookups below return null.
        /// </summary>
        private List<ShopCategorySelectionEntry> _shopCategorySelectionEntries;

        protected override void OnInitializeInStore() {
            // Only the state authority spawns entries; Runner.Spawn replicates them to the other
            // peers.
            if (!HasStateAuthority)
                return;

            _shopCategorySelectionEntries = new List<ShopCategorySelectionEntry>();
            
            var shopCategories = _contentProvider.GetAllShopCategories();
            for (var i = 0; i < shopCategories.Count; i++) {
                // i == 0 makes the first category the initial selection.
                SpawnShopCategorySelectionEntry(shopCategories[i].id, i == 0);
            }
        }

        private void SpawnShopCategorySelectionEntry(string shopCategoryId, bool selectAfterSpawn = false) {
            // onBeforeSpawned sets the back reference and category id before the object goes live,
            // so the entry has both from its first spawn callback.
            var networkObject = Runner.Spawn(shopCategorySelectionEntryPrefab, onBeforeSpawned: (_, o) => {
                o.GetComponent<ShopCategorySelectionEntry>().ShopCategorySelection = this;
                o.GetComponent<ShopCategorySelectionEntry>().ShopCategoryId = shopCategoryId;
            });
            _shopCategorySelectionEntries.Add(networkObject.GetComponent<ShopCategorySelectionEntry>());
            if (selectAfterSpawn)
                shopApplication.ShopCategorySelectionEntry = networkObject.GetComponent<ShopCategorySelectionEntry>();
        }

        protected override void OnUpdate() {
            if (computer.ComputerApplicationId != ComputerApplicationId.Shop)
                return;

            // A lerp factor of deltaTime * 10 covers about a sixth of the remaining distance per
            // frame at 60 fps (10 / 60).
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, _scrollRectHorizontalPercentage, Time.deltaTime * 10);
            
            UpdateVisualsDependingOnContent();

            // Scrolling and visuals keep updating under a dialog; only the input handling below is
            // blocked.
            if (_interactionBlocker.IsAnyDialogVisible() || _interactionBlocker.IsAnyCommonSceneElementVisible())
                return;

            // Only the player currently holding the computer's interaction target may switch
            // categories.
            if (multiplayerInteractionTarget.PlayerRef != _fusionCore.LocalPlayerRef)
                return;

            if (_inputService.LastUsedInputType != InputType.Gamepad)
                return;
            
            // LB selects the previous category and RB the next; each change is sent as an RPC from
            // the local player's object.
            if(_inputService.GetButtonDown(RewiredConsts.Action.ShopShelfSelection___LB))
                _fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectPreviousCategory(this, shopApplication);
            if(_inputService.GetButtonDown(RewiredConsts.Action.ShopShelfSelection___RB))
                _fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectNextCategory(this, shopApplication);
        }

        private void UpdateVisualsDependingOnContent() {
            foreach (var scrollButton in scrollButtons) {
                // Scroll buttons show only for keyboard input and a positive content width delta.
                scrollButton.SetActive(_inputService.LastUsedInputType == InputType.Keyboard &&
                                 content.sizeDelta.x > 0);
            }
            if (_inputService.LastUsedInputType == InputType.Gamepad || content.sizeDelta.x > 0)
                scrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(-200, 0);
            else
                scrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
        }

        public void ScrollLeft() {
            // Each click moves by 400 divided by the content width, at most 1, so wider content
            // takes several clicks to reach an end.
            _scrollRectHorizontalPercentage -= 400 / Mathf.Max(400, content.sizeDelta.x);
            _scrollRectHorizontalPercentage = Mathf.Clamp01(_scrollRectHorizontalPercentage);
        }

        public void ScrollRight() {
            // This mirrors ScrollLeft. A content width of 1200 gives 400 / 1200 ≈ 0.33 per click,
            // so three clicks go from 0 to 1; the clamp keeps the target in 0..1.
            _scrollRectHorizontalPercentage += 400 / Mathf.Max(400, content.sizeDelta.x);
            _scrollRectHorizontalPercentage = Mathf.Clamp01(_scrollRectHorizontalPercentage);
        }

        public ShopCategorySelectionEntry GetFirstElement() {
            // Null before initialization or off the authority; otherwise the first selectable
            // entry in category order, or null if there is none.
            return _shopCategorySelectionEntries?.FirstOrDefault(s => s.CanBeSelected());
        }

        public ShopCategorySelectionEntry GetPreviousElement(ShopCategorySelectionEntry shopCategorySelectionEntry) {
            if (_shopCategorySelectionEntries == null || _shopCategorySelectionEntries.Count == 0)
                return null;

            if(!_shopCategorySelectionEntries.Contains(shopCategorySelectionEntry))
                return null;
            
            // Only selectable entries take part, so unselectable categories are skipped, and the
            // current entry must itself be selectable.
            var list = _shopCategorySelectionEntries.Where(s => s.CanBeSelected()).ToList();
            if(list.Count == 0 || !list.Contains(shopCategorySelectionEntry))
                return null;
            
            // Adding list.Count before the modulo wraps from the first entry to the last: index 0
            // of 4 gives (0 - 1 + 4) % 4 = 3.
            var index = (list.IndexOf(shopCategorySelectionEntry) - 1 + list.Count) % list.Count;
            return list[index];
        }

        public ShopCategorySelectionEntry GetNextElement(ShopCategorySelectionEntry shopCategorySelectionEntry) {
            if (_shopCategorySelectionEntries == null || _shopCategorySelectionEntries.Count == 0)
                return null;

            if(!_shopCategorySelectionEntries.Contains(shopCategorySelectionEntry))
                return null;
            
            var list = _shopCategorySelectionEntries.Where(s => s.CanBeSelected()).ToList();
            if(list.Count == 0 || !list.Contains(shopCategorySelectionEntry))
                return null;
            
            // Wraps from the last entry to the first: index 3 of 4 gives (3 + 1) % 4 = 0. A single
            // selectable entry returns itself.
            var index = (list.IndexOf(shopCategorySelectionEntry) + 1) % list.Count;
            return list[index];
        }

        public void DeselectAllImmediate() {
            // Uses the child components instead of the cached list, which is only built on the
            // state authority.
            GetComponentsInChildren<ShopCategorySelectionEntry>().ToList().ForEach(s => s.DeselectImmediate());
        }

        public void ScrollTo(ShopCategorySelectionEntry shopCategorySelectionEntry) {
            if (!IsInitialized())
                return;

            // A local keyboard user scrolls with the buttons, so automatic scrolling to the
            // selection is skipped for them. Other peers and gamepad users follow the selection.
            if (multiplayerInteractionTarget.PlayerRef == _fusionCore.LocalPlayerRef &&
                _inputService.LastUsedInputType == InputType.Keyboard)
                return;
            
            var elements = GetComponentsInChildren<ShopCategorySelectionEntry>().ToList();
            if(!elements.Contains(shopCategorySelectionEntry))
                return;
            
            // The entry's index maps linearly onto 0..1: index 2 of 5 entries gives 2 / 4 = 0.5,
            // the middle.
            var percentOfIndex = (float)elements.IndexOf(shopCategorySelectionEntry) / (elements.Count - 1);
            _scrollRectHorizontalPercentage = percentOfIndex;
        }
    }
}
