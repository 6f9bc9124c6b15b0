/*
 * Runs the shop computer application: a badge counts the shop items that are available but not yet
 * seen, and the item list follows the selected category. On the state-authority peer, the debug
 * unlock event and the seen-items and statistics signals each recompute the networked Count. The
 * change callback of Count then updates the pill on every peer. Launching the app, or a change to
 * the networked category entry, deselects all category entries and selects and scrolls to the
 * current one. After that, the authority has the child ContainerForShopItems show that category
 * and resets the details selection.
 */
using System;
using System.Linq;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Scripts.Exceptions;
using JaldaLor.ShopSimulatorModding.Shop;
using TMPro;
using UnityEngine;
using Zenject;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._computer._shop_application._shop_category_selection;
using _scripts._by_scene._store._computer._shop_application._shop_item_details;
using _scripts._by_scene._store._statistics;
using _scripts._save_system;

namespace _scripts._by_scene._store._computer._shop_application
{
    public class ShopApplication : ComputerApplication
    {
        [SerializeField]
        private ShopItemDetails shopItemDetails;
        [SerializeField]
        private ShopCategorySelection shopCategorySelection;
        [SerializeField] 
        private MultiplayerInteractionTarget multiplayerInteractionTarget;
        [SerializeField]
        private GameObject pill;
        [SerializeField]
        private TMP_Text pillCount;

        /// <summary>
        /// A change here rebuilds the list with the select sound, while OnLaunch rebuilds it
        /// without sound.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnShopCategorySelectionEntryChanged))]
        public ShopCategorySelectionEntry ShopCategorySelectionEntry { get; set; }
        [Networked, OnChangedRender(nameof(OnCountChanged))]
        private int Count { get; set; }
        
        /// <summary>
        /// These optional injections can be null, and UpdateShopItems returns early when
        /// _contentProvider is missing.
        /// </summary>
        [Inject(Optional = true)]
        private FusionCore _fusionCore;
        [Inject(Optional = true)]
        private ContentProvider _contentProvider;
        [Inject(Optional = true)]
        private SignalBus _signalBus;
        [Inject(Optional = true)]
        private Persistence _persistence;
        
        protected override void OnInitializeInStore()
        {
            // The subscriptions and the count are set only on the authority, because only it may
            // write the networked Count.
            if (HasStateAuthority)
            {
                DebugCommands.unlockAllInShopChanged.AddListener(DetermineCount);
                
                _signalBus.Subscribe<AlreadySeenShopItemsChangedSignal>(OnAlreadySeenShopItemsChangedSignal);
                _signalBus.Subscribe<StatisticsChangedSignal>(OnStatisticsChangedSignal);
                
                DetermineCount();
            }
            
            // It runs on every peer, so the pill shows the current Count even when no change
            // callback has fired yet.
            OnCountChanged();
        }

        private void OnCountChanged()
        {
            UpdatePill(Count);
        }

        private void UpdatePill(int count)
        {
            // The pill is hidden at zero or below, and the count text is still set.
            pill.gameObject.SetActive(count > 0);
            pillCount.text = count.ToString();
        }
        
        private void OnAlreadySeenShopItemsChangedSignal()
        {
            DetermineCount();
        }
        
        private void OnStatisticsChangedSignal()
        {
            DetermineCount();
        }

        private void DetermineCount()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            if (!IsInitialized())
            {
                return;
            }

            // Sums the unseen available items of each category; for example, categories with 3 and
            // 2 such items give a Count of 5.
            Count = _contentProvider.GetAllShopCategories().Sum(DetermineCount);
        }
        
        private int DetermineCount(ShopCategory shopCategory)
        {
            return shopCategory
                .ShopItems
                .Count(s =>
                {
                    // This is the same availability rule as ContainerForShopItems.Show, so the
                    // badge counts the listed items that have not been seen.
                    bool available = s.IsAvailableAtStart() || IsUnlocked(s) || DebugCommands.unlockAllInShop;
                    
                    return available && !_persistence.HasAlreadySeenShopItem(s.GetId());
                });
        }

        protected override void OnLaunch()
        {
            UpdateShopItems(false);
        }

        private void OnShopCategorySelectionEntryChanged()
        {
            UpdateShopItems(true);
        }

        private void UpdateShopItems(bool playSound)
        {
            // This visual selection runs on every peer, before the authority check below.
            shopCategorySelection.DeselectAllImmediate();
            
            if (ShopCategorySelectionEntry)
            {
                // The sound plays only for the player whose ref matches the interaction target's
                // PlayerRef.
                ShopCategorySelectionEntry.Select(playSound && multiplayerInteractionTarget.PlayerRef == _fusionCore.LocalPlayerRef);
                shopCategorySelection.ScrollTo(ShopCategorySelectionEntry);
            }
            
            if (!HasStateAuthority)
            {
                return;
            }
            
            if (_contentProvider == null)
            {
                return;
            }
            
            if (ShopCategorySelectionEntry == null)
            {
                return;
            }
            
            ContainerForShopItems containerForShopItems = GetComponentInChildren<ContainerForShopItems>();
            
            ShopCategory shopCategory = _contentProvider.GetShopCategory(ShopCategorySelectionEntry.ShopCategoryId.Value);
            // Show spawns the rows on the authority, and the details selection is reset only after
            // the list is rebuilt.
            containerForShopItems.Show(shopCategory);
            
            shopItemDetails.ResetSelection();
        }
        
        private bool IsUnlocked(IShopItem shopItem)
        {
            if (!IsInitialized())
            {
                return false;
            }

            return _persistence.IsShopItemUnlockedByLicense(contentProvider.GetAllLicenses(), shopItem);
        }
    }
}
