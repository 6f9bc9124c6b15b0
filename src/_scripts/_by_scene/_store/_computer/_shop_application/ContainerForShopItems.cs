/*
 * Lists the shop items of one category as networked entries and sends the player's previous and
 * next input to the network. Show keeps only items that are available at start, unlocked by a
 * license, or unlocked by the debug flag. It spawns one item prefab for each item kept and adds it
 * to this container. Each spawned ShopItem gets this container and its article or furniture id
 * inside onBeforeSpawned, so the values are set when the object spawns. Selection moves go through
 * the local player's PlayerShopRPC, not through local state.
 */
using System.Linq;
using Fusion;
using Produktivkeller.SimpleInput.Access;
using JaldaLor.ShopSimulatorModding.Shop;
using UnityEngine;
using Zenject;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._computer._shop_application._shop_item_details;
using _scripts._save_system;

namespace _scripts._by_scene._store._computer._shop_application
{
    public class ContainerForShopItems : ContainerForItems
    {
        [SerializeField]
        private ShopItemDetails shopItemDetails;
        
        [Inject]
        private Persistence _persistence;

        public void Show(ShopCategory shopCategory)
        {
            // Only the state-authority peer clears and spawns entries, and other peers leave the
            // list as it is.
            if (!HasStateAuthority)
            {
                return;
            }

            // The old entries are cleared first, so switching categories does not add the new
            // items to the old ones.
            ClearEntries();
            
            // ToList fixes the filtered set before any Runner.Spawn call runs inside ForEach.
            shopCategory
                .ShopItems
                .Where(s =>
                    s.IsAvailableAtStart() || IsUnlocked(s) || DebugCommands.unlockAllInShop
                )
                .ToList()
                .ForEach(a =>
                {
                    NetworkObject spawnedObject = Runner.Spawn(itemPrefab, onBeforeSpawned: (runner, spawnedShopItem) =>
                    {
                        ShopItem shopItem = spawnedShopItem.GetComponent<ShopItem>();
                        
                        shopItem.ContainerForShopItems = this;

                        // An item whose type is neither Article nor Furniture gets neither id, and
                        // its row resolves no content.
                        if (a.GetShopItemType() == ShopItemType.Article)
                        {
                            shopItem.ArticleId = a.GetId();
                        }

                        if (a.GetShopItemType() == ShopItemType.Furniture)
                        {
                            shopItem.FurnitureId = a.GetId();
                        }
                    });
                    
                    AddItem(spawnedObject.GetComponent<ShopItem>());
                });
        }
        
        protected override void EvaluateInput()
        {
            // Both directions pass this container and the details panel to the RPC, so the move is
            // applied wherever that RPC runs.
            if (InputService.GetButtonDown(RewiredConsts.Action.Player.Previous))
            {
                FusionCore
                    .LocalPlayer
                    .GetComponent<PlayerShopRPC>()
                    .RPC_SelectPrevious(this, shopItemDetails);
            }

            if (InputService.GetButtonDown(RewiredConsts.Action.Player.Next))
            {
                FusionCore
                    .LocalPlayer
                    .GetComponent<PlayerShopRPC>()
                    .RPC_SelectNext(this, shopItemDetails);
            }
        }
        
        /// <summary>
        /// It returns false before initialization, so an item not available at start is then hidden
        /// unless the debug flag is on.
        /// </summary>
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
