/*
 * A category button in the shop application's category list, networked so that all peers show the
 * same state. The state-authority peer resolves the category from the networked id and decides two
 * flags. The entry is active when any of its items is available, and new when any such item has
 * not been seen yet. It recomputes these on statistics, seen-items and debug unlock-all changes.
 * Each peer applies the networked values through change hooks that show or hide the entry and its
 * new pill. A click becomes a selection RPC through the local player, and a language change
 * re-renders the name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._common._networking;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._statistics;
using _scripts._save_system;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleUiKit.Core.Select.Effects;
using JaldaLor.ShopSimulatorModding.Shop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._store._computer._shop_application._shop_category_selection
{
    public class ShopCategorySelectionEntry : NetworkBehaviourInStore, ILocalized
    {
        GameObject ILocalized.gameObject => gameObject;

        [SerializeField] private GameObject withIcon;
        [SerializeField] private GameObject withoutIcon;
        [SerializeField] private List<TMP_Text> texts;
        [SerializeField] private Image image;
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private LayoutElement layoutElement;
        [SerializeField] private GameObject newPill;

        [Networked, OnChangedRender(nameof(OnShopCategorySelectionChanged))] [Editable(false)] public ShopCategorySelection ShopCategorySelection { get; set; }
        [Networked, OnChangedRender(nameof(OnShopCategoryIdChanged))] [Editable(false)] public NetworkString<_128> ShopCategoryId { get; set; }
        /// <summary>
        /// IsActive and IsNew are written only by the state-authority peer; other peers receive
        /// them and react in their change hooks.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnIsActiveChanged))] [Editable(false)] private NetworkBool IsActive { get; set; }
        [Networked, OnChangedRender(nameof(OnIsNewChanged))] [Editable(false)] private NetworkBool IsNew { get; set; }

        [Inject] private FusionCore _fusionCore;
        [Inject] private ContentProvider _contentProvider;
        [Inject] private Persistence _persistence;
        [Inject] private SignalBus _signalBus;
    
        private ShopCategory _shopCategory;
        private List<ISelectEffect> _selectEffects;
    
        /// <summary>
        /// Both debug listeners are added before the hooks run, so toggling unlock-all recomputes
        /// both flags.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            DebugCommands.unlockAllInShopChanged.AddListener(CheckForBeingActive);
            DebugCommands.unlockAllInShopChanged.AddListener(CheckIfIsNew);
            _signalBus.Subscribe<StatisticsChangedSignal>(OnStatisticsChangedSignal);
            _signalBus.Subscribe<AlreadySeenShopItemsChangedSignal>(OnAlreadySeenShopItemsChangedSignal);
        
            // The id hook runs first because it resolves _shopCategory, which the checks and the
            // UI need; the other hooks then apply values already present at initialization.
            OnShopCategoryIdChanged();
            OnShopCategorySelectionChanged();
            OnIsActiveChanged();
            OnIsNewChanged();
        }

        private void OnIsNewChanged()
        {
            newPill.gameObject.SetActive(IsNew);
        }

        private void OnAlreadySeenShopItemsChangedSignal()
        {
            CheckIfIsNew();
        }

        private void CheckIfIsNew()
        {
            if (!HasStateAuthority)
                return;
            if (!_shopCategory)
                return;
        
            // Suppose item A is available at start and already seen, and item B is unlocked by a
            // license but not seen: B makes IsNew true. An item that is neither available nor
            // unlocked never counts, even if unseen.
            IsNew = _shopCategory.ShopItems
                .Any(s =>
                    (s.IsAvailableAtStart() || IsUnlocked(s) || DebugCommands.unlockAllInShop)
                    && !_persistence.HasAlreadySeenShopItem(s.GetId()));
        }

        /// <summary>
        /// Removes the statistics subscription when the entry is despawned; TryUnsubscribe does not
        /// fail if no subscription exists.
        /// </summary>
        public override void Despawned(NetworkRunner runner, bool hasState)
        {
            _signalBus.TryUnsubscribe<StatisticsChangedSignal>(OnStatisticsChangedSignal);
        }

        private void OnStatisticsChangedSignal()
        {
            CheckForBeingActive();
            CheckIfIsNew();
        }

        private void InitializeIfNecessary()
        {
            if (_selectEffects is not null)
                return;
        
            _selectEffects = GetComponents<ISelectEffect>().ToList();
        }

        private void OnIsActiveChanged()
        {
            // An inactive entry is invisible and ignores input and raycasts, and it is left out of
            // layout so it takes no space in the list.
            canvasGroup.alpha = IsActive ? 1 : 0;
            canvasGroup.interactable = IsActive;
            canvasGroup.blocksRaycasts = IsActive;
        
            layoutElement.ignoreLayout = !IsActive;
        }

        private void OnShopCategorySelectionChanged()
        {
            MoveToNewParent.MoveUiElement(transform, ShopCategorySelection);
        }

        private void OnShopCategoryIdChanged()
        {
            // Every peer resolves the category itself, so UpdateUi works on clients too; the two
            // checks write only on the authority.
            _shopCategory = _contentProvider.GetShopCategory(ShopCategoryId.Value);
            CheckIfIsNew();
            CheckForBeingActive();
            UpdateUi();
        }

        private void CheckForBeingActive()
        {
            if (!HasStateAuthority)
                return;
            if (!_shopCategory)
                return;

            // The entry is active when at least one item is available from the start, unlocked by
            // a license, or unlocked by the debug flag; a category with no items is never active.
            IsActive = _shopCategory.ShopItems
                .Any(s => s.IsAvailableAtStart() || IsUnlocked(s) || DebugCommands.unlockAllInShop);
        }

        private void UpdateUi()
        {
            if (!IsInitialized())
                return;
            if (!_shopCategory)
                return;
        
            var name = contentLocalization.ResolveShopCategoryName(_shopCategory);
            // Every text in the list gets the same localized category name.
            foreach (var text in texts)
            {
                text.text = name;
            }
        
            image.sprite = _shopCategory.icon;
            // The icon layout and the no-icon layout are switched opposite to each other,
            // depending on whether the category has a sprite.
            withIcon.gameObject.SetActive(image.sprite != null);
            withoutIcon.gameObject.SetActive(image.sprite == null);
        }

        public void OnClick()
        {
            // Selection is requested through the local player's RPC component, which is passed the
            // enclosing ShopApplication found up the hierarchy.
            _fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectCategory(GetComponentInParent<ShopApplication>(), this);
        }

        public void Select(bool withSound = true)
        {
            InitializeIfNecessary();
        
            _selectEffects.ForEach(s => s.Select());
        
            if (withSound)
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/Select Category");
        }

        public void DeselectImmediate()
        {
            InitializeIfNecessary();
        
            _selectEffects.ForEach(s => s.DeselectImmediate());
        }
    
        private bool IsUnlocked(IShopItem shopItem)
        {
            // Before initialization no item counts as unlocked, so the checks then rely only on
            // start availability and the debug flag.
            if (!IsInitialized())
                return false;
        
            return _persistence.IsShopItemUnlockedByLicense(contentProvider.GetAllLicenses(), shopItem);
        }

        public bool CanBeSelected()
        {
            // The entry must be spawned as a network object as well as active.
            return Object && IsActive;
        }

        public void OnLanguageHasChanged()
        {
            UpdateUi();
        }
    }
}
