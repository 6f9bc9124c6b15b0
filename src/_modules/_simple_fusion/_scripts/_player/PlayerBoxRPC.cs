/*
 * Player-owned Fusion RPCs that let a client change boxes, shelves and furniture in the store.
 * Every RPC is sent from the player's input authority and runs on the state authority, and also
 * locally because of InvokeLocal. Article moves take one article from the end of one list, or the
 * matching one, and hand it to the other container. Throwing, trashing and placing end the current
 * interaction target, grant XP or money, drop save records and despawn objects. Boxing furniture
 * spawns a new box held by the sender, refunds shelf contents and then despawns the furniture.
 */
using System.Linq;
using _scripts._by_scene._store;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._delivery._article_box;
using _scripts._by_scene._store._delivery._furniture_box;
using _scripts._by_scene._store._click_and_collect;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._by_scene._store._furniture;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._shelf;
using _scripts._by_scene._store._shop_level;
using _scripts._by_scene._store._statistics;
using _scripts._save_system;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLogging;
using UnityEngine;
using Zenject;

namespace _modules._simple_fusion._scripts._player
{
    /// <summary>
    /// One instance sits on each player object; Runner and gameObject refer to that player.
    /// </summary>
    public class PlayerBoxRPC : NetworkBehaviour
    {
        /// <summary>
        /// Maps an RpcInfo source to its player and lists every player for refund notifications.
        /// </summary>
        [InjectOptional]
        private PlayerManager _playerManager;
        /// <summary>
        /// When this is still unset, the boxing paths ask StoreInjector to inject this game object
        /// before using it.
        /// </summary>
        [InjectOptional]
        private global::_scripts._by_scene._store._article.ContentProvider _contentProvider;

        /// <summary>
        /// Removes the save data for furniture and shelf compartments when furniture is boxed.
        /// </summary>
        [InjectOptional]
        private Persistence _persistence;

        /// <summary>
        /// The same attribute is on every RPC here: SourceIsHostPlayer makes the host's own calls
        /// count as coming from the host player.
        /// </summary>
        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_Open(ArticleBoxInStore articleBoxInStore)
        {
            articleBoxInStore.IsOpen = true;
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_Open(FurnitureBoxInStore furnitureBoxInStore)
        {
            furnitureBoxInStore.IsOpen = true;
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_Close(FurnitureBoxInStore furnitureBoxInStore)
        {
            furnitureBoxInStore.IsOpen = false;
        }

        // Article boxes
        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_PutArticleIntoShelfCompartment(
            ArticleBoxInStore articleBoxInStore,
            ShelfCompartmentInStore shelfCompartmentInStore)
        {
            // Articles leave the box last-in-first-out. An empty box gives null, so nothing is
            // tracked and no XP is earned.
            var articleInStore = articleBoxInStore.ArticleInStoreList.LastOrDefault();
            if (!articleInStore) return;
            Statistics.Instance.TrackArticlePlacement();
            shelfCompartmentInStore.PutArticleIntoShelf(articleInStore);
            articleInStore.AssignShelfCompartment();

            // The article is removed from the box list only after the compartment has taken it and
            // it has been assigned.
            articleBoxInStore.ArticleInStoreList.Remove(articleInStore);

            // One XP per placed article, so emptying a box of 12 takes 12 calls and earns 12 XP.
            ShopLevel.Instance.EarnXp(1);
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_TakeArticleFromShelfCompartment(
            ArticleBoxInStore articleBoxInStore,
            ShelfCompartmentInStore shelfCompartmentInStore)
        {
            // This is the reverse move and takes the compartment's last article. It records no
            // statistics and grants no XP.
            var articleInStore = shelfCompartmentInStore.ArticleInStoreList.LastOrDefault();
            if (!articleInStore) return;
            articleBoxInStore.PutArticleIntoBox(articleInStore);
            // The compartment releases the article through TakeArticle rather than a direct list
            // Remove.
            shelfCompartmentInStore.TakeArticle(articleInStore);
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ThrowBox(ArticleBoxInStore articleBoxInStore)
        {
            // The player's interaction ends in the same call that sets Throw, so nobody keeps
            // holding a box that is being thrown.
            articleBoxInStore.GetComponentInChildren<MultiplayerInteractionTarget>().EndForPlayer();
            articleBoxInStore.GetComponentInChildren<ArticleBoxCarryActivity>().Throw = true;
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ThrowBox(FurnitureBoxInStore furnitureBoxInStore)
        {
            SLog.Debug("Player requested to throw furniture box.");
            furnitureBoxInStore.GetComponentInChildren<MultiplayerInteractionTarget>().EndForPlayer();
            furnitureBoxInStore.GetComponentInChildren<FurnitureBoxCarryActivity>().Throw = true;
            // Unlike article and click-and-collect boxes, a thrown furniture box is also closed.
            furnitureBoxInStore.IsOpen = false;
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ThrowBox(ClickAndCollectBoxInStore clickAndCollectBoxInStore)
        {
            clickAndCollectBoxInStore.GetComponentInChildren<MultiplayerInteractionTarget>().EndForPlayer();
            clickAndCollectBoxInStore.GetComponentInChildren<ClickAndCollectBoxCarryActivity>().Throw = true;
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_Place(FurnitureBoxCarryActivity furnitureBoxCarryActivity,
            NetworkString<_128> furnitureId,
            Vector3 position,
            float yRotation)
        {
            // The box is found as a parent of the carry activity that was passed in.
            var furnitureBoxInStore = furnitureBoxCarryActivity.GetComponentInParent<FurnitureBoxInStore>();
            
            // The save record is dropped before the despawn, so the box is not restored from saved
            // data.
            furnitureBoxInStore.RemoveFurnitureBoxFromPersistence();
            
            Runner.Despawn(furnitureBoxInStore.Object);

            if (!FurnitureSpawner.Instance) return;
            // furnitureId holds at most 128 characters; Value turns it into the string the spawner
            // expects.
            FurnitureSpawner.Instance.Spawn(furnitureId.Value, position, yRotation);
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_EditPlacement(FurnitureEditingActivity furnitureEditingActivity,
            NetworkObject furnitureNetworkObject, Vector3 position, float yRotation)
        {
            // The interaction ends before the spawner check, so it ends even when no
            // FurnitureSpawner exists.
            furnitureEditingActivity.GetComponentInChildren<MultiplayerInteractionTarget>().EndForPlayer();
            if (!FurnitureSpawner.Instance) return;

            // A network object without a FurnitureInStore is left as it is.
            if (furnitureNetworkObject.TryGetComponent(out FurnitureInStore furnitureInStore))
            {
                furnitureInStore.Position = position;
                furnitureInStore.YRotation = yRotation;
            }
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ThrowIntoTrash(ArticleBoxInStore articleBoxInStore)
        {
            ShopLevel.Instance.EarnXp(5);
            // Integer Random.Range excludes its maximum, so the payout is between 5 and 19.
            Money.Instance.EarnMoney(UnityEngine.Random.Range(5, 20));

            articleBoxInStore.RemoveArticleBoxFromPersistence();
            articleBoxInStore.GetComponentInChildren<MultiplayerInteractionTarget>().EndForPlayer();

            // Articles still in the box are despawned together with it.
            foreach (var articleInStore in articleBoxInStore.ArticleInStoreList)
            {
                Runner.Despawn(articleInStore.Object);
            }

            Runner.Despawn(articleBoxInStore.Object);
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ThrowFurnitureIntoTrash(FurnitureBoxInStore furnitureBoxInStore, int priceInCents)
        {
            ShopLevel.Instance.EarnXp(10);
            // Example: priceInCents 1000 gives Range(200, 660), so the payout is between 200 and
            // 659.
            Money.Instance.EarnMoney(UnityEngine.Random.Range((int)(priceInCents * 0.20f), (int)(priceInCents * 0.66f)));
            
            furnitureBoxInStore.RemoveFurnitureBoxFromPersistence();
            furnitureBoxInStore.GetComponentInChildren<MultiplayerInteractionTarget>().EndForPlayer();
            
            Runner.Despawn(furnitureBoxInStore.Object);
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_CancelEditPlacement(FurnitureEditingActivity furnitureEditingActivity)
        {
            furnitureEditingActivity.GetComponentInChildren<MultiplayerInteractionTarget>().EndForPlayer();
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_PutFurnitureBackIntoBox(FurnitureEditingActivity furnitureEditingActivity, RpcInfo rpcInfo = default)
        {
            // Without a StoreInjector nothing happens, and the interaction does not end either.
            if (!StoreInjector.Instance) return;

            if (!_contentProvider)
            {
                StoreInjector.Instance.Inject(gameObject);
            }


            furnitureEditingActivity.GetComponentInChildren<MultiplayerInteractionTarget>().EndForPlayer();
            var furnitureInStore = furnitureEditingActivity.GetComponentInParent<IFurnitureInStore>();
            
            // The box spawns at the sum of the player's forward and up vectors from its position,
            // so in front of the player and raised, with a fresh GUID as its save id.
            var furnitureBoxInStore = BoxSpawnPosition.Instance.SpawnFurnitureBox(
                transform.position + transform.forward + transform.up,
                transform.rotation,
                furnitureInStore.FurnitureId.Value,
                Persistence.GenerateGuid());
            
            var furnitureBoxCarryActivity = furnitureBoxInStore.GetComponentInChildren<FurnitureBoxCarryActivity>();
            
            // The new box is injected before its interaction target is read and handed on.
            StoreInjector.Instance.Inject(furnitureBoxInStore.gameObject);
            var multiplayerInteractionTarget = furnitureBoxCarryActivity.GetComponentInChildren<MultiplayerInteractionTarget>();
            // The player who sent the RPC gets the new box's interaction target, and the target
            // records that player in return.
            _playerManager.Get(rpcInfo.Source).MultiplayerInteractionTarget = multiplayerInteractionTarget;

            multiplayerInteractionTarget.PlayerRef = rpcInfo.Source;

            // Only shelves hold articles that need refunding.
            if (furnitureInStore is ShelfInStore shelfInStore)
            {
                DespawnArticlesAndRefundMoney(shelfInStore);
            }

            // Furniture records and shelf compartment records are both removed under the
            // furniture's uniqueId.
            _persistence.RemoveFurnitureData(furnitureInStore.uniqueId);
            _persistence.RemoveShelfCompartmentData(furnitureInStore.uniqueId);

            // The furniture is despawned after its contents are refunded and its records are gone,
            // then the count is refreshed.
            Runner.Despawn(furnitureInStore.Object);

            Statistics.Instance.UpdateFurnitureCount();
        }

        private void DespawnArticlesAndRefundMoney(ShelfInStore shelfInStore)
        {
            // Like the caller, this returns early without a StoreInjector and injects when the
            // content provider is unset.
            if (!StoreInjector.Instance) return;

            if (!_contentProvider)
            {
                StoreInjector.Instance.Inject(gameObject);
            }
            
            // The refund is the sum of the current daily per-unit price of each article on the
            // shelf.
            var totalMoney = 0;
            
            // Passing true also includes compartments on inactive children.
            var shelfCompartments = shelfInStore.GetComponentsInChildren<ShelfCompartmentInStore>(true);
            foreach (var shelfCompartment in shelfCompartments)
            {
                foreach (var articleInStore in shelfCompartment.ArticleInStoreList)
                {
                    // Example: three articles priced at 150 each add up to a refund of 450.
                    totalMoney += DailyPriceChanges.Instance.GetPricePerUnit(_contentProvider.GetArticle(articleInStore.ArticleByteId.ToArticleStringId()));
                    Runner.Despawn(articleInStore.Object);
                }

                // Each compartment is despawned after its own articles.
                Runner.Despawn(shelfCompartment.Object);
            }

            // Every player is notified, but only when there is something to refund.
            if (totalMoney > 0)
            {
                var players = _playerManager.GetAllPlayers();
                foreach (var player in players)
                {
                    player.GetComponent<PlayerNotificationRPC>().RPC_ShowNotification_MoneyBackAfterBoxingFurniture(totalMoney);
                }
            }

            // EarnMoney is still called when the total is 0.
            Money.Instance.EarnMoney(totalMoney);
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_PutArticleIntoClickAndCollectBox(ClickAndCollectBoxInStore clickAndCollectBoxInStore, ShelfCompartmentInStore shelfCompartmentInStore)
        {
            // This takes the compartment's last article, and returns when the compartment is empty
            // or the box has no room.
            var articleInStore = shelfCompartmentInStore.ArticleInStoreList.LastOrDefault();
            if (!articleInStore) return;
            if (!clickAndCollectBoxInStore.HasEnoughSpaceForArticle()) return;
            clickAndCollectBoxInStore.PutArticleIntoBox(articleInStore);
            // The article is removed straight from the compartment list instead of through
            // TakeArticle.
            shelfCompartmentInStore.ArticleInStoreList.Remove(articleInStore);
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_RemoveArticleFromClickAndCollectBox(ClickAndCollectBoxInStore clickAndCollectBoxInStore, ShelfCompartmentInStore shelfCompartmentInStore)
        {
            // Only an article whose ArticleByteId matches the target compartment's goes back, and
            // the first match is taken.
            var articleInStore = clickAndCollectBoxInStore.ArticlesInBox.FirstOrDefault(a => a.ArticleByteId == shelfCompartmentInStore.ArticleByteId);
            if (!articleInStore) return;
            shelfCompartmentInStore.PutArticleIntoShelf(articleInStore);
            articleInStore.AssignShelfCompartment();
            clickAndCollectBoxInStore.ArticlesInBox.Remove(articleInStore);
        }

        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_Deliver(ClickAndCollectTableInStore clickAndCollectTableInStore,
            ClickAndCollectBoxInStore clickAndCollectBoxInStore)
        {
            // The player lets go of the box before the table takes the delivery.
            clickAndCollectBoxInStore.GetComponentInChildren<MultiplayerInteractionTarget>().EndForPlayer();
            clickAndCollectTableInStore.TakeDelivery(clickAndCollectBoxInStore);
        }
    }
}
