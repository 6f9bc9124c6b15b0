/*
 * Spawns delivered boxes and loose articles as networked objects at a movable drop point, and
 * parents the boxes under it. On initialization, the state authority rebuilds every saved
 * furniture box and article box from persistence, keeping their saved ids. New orders come in
 * through the public order methods. Each one waits until half a second has passed since the
 * previous spawn, spawns its box at this object's transform and notifies each player. A
 * progression signal moves the drop point to the scene's BoxSpawnMarker. Instance and the
 * furniture queue are created in Spawned, so the order methods need Spawned to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._click_and_collect;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._click_and_collect_application;
using _scripts._by_scene._store._delivery._article_box;
using _scripts._by_scene._store._delivery._furniture_box;
using _scripts._by_scene._store._furniture;
using _scripts._by_scene._store._progression;
using _scripts._save_system;
using Fusion;
using Produktivkeller.SimpleLogging;
using JaldaLor.ShopSimulatorModding.Box;
using JaldaLor.ShopSimulatorModding.Environment;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._delivery
{
    public class BoxSpawnPosition : NetworkBehaviourInStore
    {
        /// <summary>
        /// Spawned once per article, either into a box or alone for automatic restocking.
        /// </summary>
        [SerializeField] private GameObject articlePrefab;

        [SerializeField] private GameObject articleBoxPrefab;
        [SerializeField] private GameObject furnitureBoxPrefab;

        [SerializeField] private GameObject clickAndCollectBoxPrefab;

        /// <summary>
        /// Assigned in Spawned; the most recently spawned instance wins.
        /// </summary>
        public static BoxSpawnPosition Instance { get; private set; }

        [Inject] private PlayerManager _playerManager;
        
        [Inject] private SignalBus _signalBus;
        
        [Inject] private Persistence _persistence;

        /// <summary>
        /// Shared by all three order methods, so furniture, article and click-and-collect
        /// deliveries are spaced against each other, not per type.
        /// </summary>
        private float _timeOfLastSpawn;

        public override void Spawned()
        {
            Instance = this;
            // Created here rather than at initialization, so GetFurnitureInQueueCount and
            // OrderNewFurniture depend on Spawned having run.
            _furnitureInQueue = new List<string>();
        }

        /// <summary>
        /// The marker this object was last moved to; it is compared by reference so the same marker
        /// does not cause a second move.
        /// </summary>
        private BoxSpawnMarker _boxSpawnMarker;
        
        /// <summary>
        /// Holds one entry per pending furniture order, duplicates included, between the request
        /// and the actual spawn.
        /// </summary>
        private List<string> _furnitureInQueue;

        protected override void OnInitializeInStore()
        {
            // Subscribed on every peer, while the saved boxes below are respawned only where this
            // peer has state authority, so they are not spawned once per client.
            _signalBus.Subscribe<ExtensionProgressionStateChangedSignal>(OnExtensionProgressionStateChanged);
            if (!HasStateAuthority)
            {
                return;
            }
            SpawnSavedFurnitureBoxes();
            SpawnSavedArticleBoxes();
        }

        /*
         *  Box System
         */
        private void SpawnSavedFurnitureBoxes()
        {
            // A dictionary keyed by box id; the key is passed on so the restored box keeps its
            // saved id.
            foreach (var furnitureBoxData in _persistence.GetAllFurnitureBoxData())
            {
                SpawnFurnitureBox(furnitureBoxData.Value.position, furnitureBoxData.Value.rotation,
                    furnitureBoxData.Value.furnitureId, furnitureBoxData.Key);
            }
        }

        private void SpawnSavedArticleBoxes()
        {
            foreach (var articleBoxData in _persistence.GetAllArticleBoxData())
            {
                SpawnArticleBox(articleBoxData.Value.position, articleBoxData.Value.rotation,
                    articleBoxData.Value.articleId, articleBoxData.Key,
                    articleBoxData.Value.articleCount, articleBoxData.Value.isOpen);
            }
        }
        
        /// <summary>
        /// An empty id means a new box and gets a fresh GUID. The count and open flag default to an
        /// empty closed box, but the open flag can still end up true below.
        /// </summary>
        private void SpawnArticleBox(Vector3 position, Quaternion rotation, string articleId,
            string articleBoxId = "", int articleCount = 0, bool isOpen = false)
        {
            if (string.IsNullOrEmpty(articleBoxId))
            {
                articleBoxId = Persistence.GenerateGuid();
            }

            ArticleBox articleBox = contentProvider.GetArticleBox(articleId);
            // If the content provider has no box for this article, nothing is spawned, so a saved
            // box for an unknown article is dropped without a message.
            if (!articleBox)
            {
                return;
            }
            // The callback runs before the object is spawned, so the networked fields and the
            // contained articles are set up as part of the same spawn.
            var networkArticleBoxObject = Runner.Spawn(articleBoxPrefab, position, rotation, null, (_, obj) =>
            {
                var spawnedArticleBox = obj.GetComponent<ArticleBoxInStore>();
                spawnedArticleBox.ArticleByteId = articleId.ToArticleByteId();
                spawnedArticleBox.articleBoxId = articleBoxId;
                // A box that the content marks as not needing to be opened is always open,
                // whatever was saved.
                spawnedArticleBox.IsOpen = isOpen || !articleBox.GetPlayerMustOpenBeforeUse();
                SpawnArticlesWithDelay(spawnedArticleBox, articleId, articleCount);
            });
            // Because boxes are parented here, moving the drop point in MoveToNewPosition also
            // moves any boxes still parented under it.
            networkArticleBoxObject.transform.SetParent(transform);
        }
        
        
        
        /// <summary>
        /// Used for fresh orders: the article count comes from the article's amount per box instead
        /// of a parameter, the rotation is identity, and the box is open only if the content does
        /// not require opening.
        /// </summary>
        private void SpawnFullArticleBox(Vector3 position, string articleId,
            string articleBoxId = "")
        {
            if (string.IsNullOrEmpty(articleBoxId))
            {
                articleBoxId = Persistence.GenerateGuid();
            }

            ArticleBox articleBox = contentProvider.GetArticleBox(articleId);
            if (!articleBox)
            {
                return;
            }
            var networkArticleBoxObject = Runner.Spawn(articleBoxPrefab, position, Quaternion.identity, null, (_, obj) =>
            {
                var spawnedArticleBox = obj.GetComponent<ArticleBoxInStore>();
                spawnedArticleBox.ArticleByteId = articleId.ToArticleByteId();
                spawnedArticleBox.articleBoxId = articleBoxId;
                spawnedArticleBox.IsOpen = !articleBox.GetPlayerMustOpenBeforeUse();
                var amountInBox = contentProvider.GetArticle(articleId).GetAmountInBox();
                SpawnArticlesWithDelay(spawnedArticleBox, articleId, amountInBox);
            });
            networkArticleBoxObject.transform.SetParent(transform);
        }
        
        private void SpawnArticlesWithDelay(ArticleBoxInStore articleBoxInStore, string articleId, int articleCount)
        {
            // 16 is the per-box limit. A count of 20 logs this warning and spawns 16, while a
            // negative count spawns nothing and logs no warning.
            if (articleCount > 16)
            {
                SLog.Warn($"Can not spawn more than " +
                          $"[{16}] articles for one box. " +
                          $"Clamping value to stay in limits.");
            }

            articleCount = Mathf.Clamp(articleCount, 0, 16);
            for (var i = 0; i < articleCount; i++)
            {
                // Articles are spawned without a position or rotation; their article id is set in
                // the pre-spawn callback.
                var networkObject = Runner.Spawn(articlePrefab, null, null, null, (_, o) =>
                {             
                    var articleInStore = o.GetComponent<ArticleInStore>();
                    articleInStore.ArticleByteId = articleId.ToArticleByteId();
                });
                // Appended in spawn order, so the box's list gains exactly the clamped number of
                // new articles.
                articleBoxInStore.ArticleInStoreList.Add(networkObject.GetComponent<ArticleInStore>());
            }
        }
        
        /// <summary>
        /// Spawns one article that belongs to no box and flags it as created by automatic
        /// restocking; the caller gets the component back to place it.
        /// </summary>
        public ArticleInStore SpawnArticleForAutomaticRestocking(string articleId)
        {
            var articleInStore = Runner.Spawn(articlePrefab, null, null, null, (_, o) =>
            {             
                var spawnedArticle = o.GetComponent<ArticleInStore>();
                spawnedArticle.ArticleByteId = articleId.ToArticleByteId();
                spawnedArticle.IsCreatedByAutomaticRestocking = true;
            });
            return articleInStore.GetComponent<ArticleInStore>();
        }

        private void OnExtensionProgressionStateChanged()
        {
            // Takes whichever BoxSpawnMarker the scene search returns first; if there is none, the
            // drop point stays where it is.
            var found = FindObjectOfType<BoxSpawnMarker>();
            if (found == null || found == _boxSpawnMarker)
            {
                return;
            }

            // The cached marker is updated on every peer, but only the state authority actually
            // moves.
            MoveToNewPosition(found);
            _boxSpawnMarker = found;
        }

        private void MoveToNewPosition(BoxSpawnMarker boxSpawnMarker)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            if (boxSpawnMarker == null)
            {
                return;
            }
            var spawnerTransform = boxSpawnMarker.transform;
            // Later orders spawn at this new position, and furniture boxes also take this
            // rotation.
            transform.SetPositionAndRotation(spawnerTransform.position, spawnerTransform.rotation);
        }

        /// <summary>
        /// Because this is async void, callers cannot await the spawn, and the wait below continues
        /// across frames.
        /// </summary>
        public async void OrderNewArticles(string articleStringId)
        {
            if (!HasStateAuthority)
            {
                return;
            }
            // Polls every 500 ms until half a second has passed since the last spawn. For example,
            // with the last spawn at 10.0 s and a call at 10.2 s, it waits once and spawns at
            // about 10.7 s.
            while (Time.time < _timeOfLastSpawn + 0.5f)
            {
                await Task.Delay(500);
            }

            _timeOfLastSpawn = Time.time;
            // Spawns a box filled to the article's amount per box, not a custom quantity.
            SpawnFullArticleBox(transform.position, articleStringId, "");

            foreach (var player in _playerManager.GetAllPlayers())
            {
                // The true flag goes with an article byte id; OrderNewFurniture passes false with
                // a furniture byte id.
                player.GetComponent<PlayerNotificationRPC>().RPC_ShowNotification_OrderArrived(articleStringId.ToArticleByteId(), true);
            }
        }
        
        public int GetFurnitureInQueueCount(string furnitureStringId)
        {
            // Counts the furniture orders for this id that are still waiting in OrderNewFurniture,
            // so two pending orders of the same item return 2.
            return _furnitureInQueue.Count(f => f == furnitureStringId);
        }

        public async void OrderNewFurniture(string furnitureStringId)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            // Added before the wait so the order counts as pending while it waits.
            _furnitureInQueue.Add(furnitureStringId);
            
            while (Time.time < _timeOfLastSpawn + 0.5f)
            {
                await Task.Delay(500);
            }

            if (_furnitureInQueue.Contains(furnitureStringId))
            {
                // Remove drops only the first matching entry, so each finished order removes one
                // entry and other pending orders of the same id stay counted.
                _furnitureInQueue.Remove(furnitureStringId);
            }

            _timeOfLastSpawn = Time.time;
            var markerTransform = transform;
            // Unlike article boxes, furniture boxes take the drop point's rotation.
            SpawnFurnitureBox(markerTransform.position, markerTransform.rotation, furnitureStringId);

            foreach (var player in _playerManager.GetAllPlayers())
            {
                player.GetComponent<PlayerNotificationRPC>().RPC_ShowNotification_OrderArrived(furnitureStringId.ToFurnitureByteId(), false);
            }
        }
        
        
        
        public async void CreateCrateForClickAndCollect(ClickAndCollectItem clickAndCollectItem)
        {
            if (!HasStateAuthority)
            {
                return;
            }
            while (Time.time < _timeOfLastSpawn + 0.5f)
            {
                await Task.Delay(500);
            }

            _timeOfLastSpawn = Time.time;
            // Only the drop point's position is used; no rotation is passed.
            SpawnClickAndCollectBox(transform.position, clickAndCollectItem);
            foreach (var player in _playerManager.GetAllPlayers())
            {
                player.GetComponent<PlayerNotificationRPC>().RPC_ShowNotification_ClickAndCollectBoxArrived(clickAndCollectItem);
            }
        }

        /// <summary>
        /// Public so furniture boxes can be spawned at any position. An empty id creates a new
        /// GUID, while a saved id is kept so persistence keeps matching the box.
        /// </summary>
        public FurnitureBoxInStore SpawnFurnitureBox(Vector3 position,
            Quaternion rotation,
            string furnitureId,
            string furnitureBoxId =  "")
        {
            if (string.IsNullOrEmpty(furnitureBoxId))
            {
                furnitureBoxId = Persistence.GenerateGuid();
            }
            var networkFurnitureBoxObject = Runner.Spawn(furnitureBoxPrefab, position, rotation, null, (_, obj) =>
            {
                var spawnedFurnitureBox = obj.GetComponent<FurnitureBoxInStore>();
                spawnedFurnitureBox.FurnitureId = furnitureId;
                spawnedFurnitureBox.furnitureBoxId = furnitureBoxId;
            });
            networkFurnitureBoxObject.transform.SetParent(transform);
            return networkFurnitureBoxObject.GetComponent<FurnitureBoxInStore>();
        }

        public ClickAndCollectBoxInStore SpawnClickAndCollectBox(Vector3 position, ClickAndCollectItem clickAndCollectItem)
        {
            // The item is assigned in the pre-spawn callback, so the box carries it from the
            // moment it exists.
            var boxNetworkObject =  Runner.Spawn(clickAndCollectBoxPrefab, position, null, null, (r, o) =>
            {
                o.GetComponent<ClickAndCollectBoxInStore>().ClickAndCollectItem = clickAndCollectItem;
            });
            boxNetworkObject.transform.SetParent(transform);
            return boxNetworkObject.GetComponent<ClickAndCollectBoxInStore>();
        }

    }
}
