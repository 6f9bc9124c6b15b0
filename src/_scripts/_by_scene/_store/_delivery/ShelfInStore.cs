/*
 * When a shelf finishes spawning, the peer with state authority rebuilds the shelf's networked
 * compartments and their articles. AfterSpawnFurnitureFromMod caches the Shelf component on every
 * peer. Only the authority then syncs position and rotation and spawns one compartment object per
 * ShelfCompartment in the shelf hierarchy, 20 ms apart. Each compartment gets its pose relative to
 * the furniture pivot and its index in the shelf. If Persistence holds data for this shelf's
 * uniqueId at that index, the compartment gets its article type, and its articles are spawned 20
 * ms apart, capped at 32.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._shelf;
using _scripts._save_system;
using Fusion;
using JetBrains.Annotations;
using Produktivkeller.SimpleLogging;
using JaldaLor.ShopSimulatorModding.Furniture;
using JaldaLor.ShopSimulatorModding.Shelf;
using UnityEngine;
using Zenject;


namespace _scripts._by_scene._store._delivery
{
    public class ShelfInStore : FurnitureInStore
    {
        //-------------------------------------------------- Serialized Fields -------------------------------------------------//

        #region Serialized Fields

        [SerializeField] private NetworkObject shelfCompartmentInStorePrefab;
        [SerializeField] private NetworkObject articleInStorePrefab;

        #endregion

        //------------------------------------------------------ Others --------------------------------------------------------//

        #region Others

        private Shelf                        _shelf;
        private List<ShelfCompartmentInStore> _shelfCompartmentInStoreList;
        [Inject] private Persistence _persistence;

        #endregion

        //----------------------------------------------------- Overrides ------------------------------------------------------//

        #region Overrides

        protected override void AfterSpawnFurnitureFromMod()
        {
            // This runs before the authority check, so peers without authority also have _shelf
            // set.
            _shelf = Furniture.GetComponent<Shelf>();
            if (!HasStateAuthority)
                return;

            // Only the state authority reaches these calls, and they run before any compartment is
            // spawned.
            OnPositionChanged();
            OnYRotationChanged();
            
            SpawnShelfCompartments();
        }

        /// <summary>
        /// This is async void, so AfterSpawnFurnitureFromMod returns while compartments are still
        /// being spawned over the following frames.
        /// </summary>
        private async void SpawnShelfCompartments()
        {
            if (!_shelf || !HasStateAuthority)
                return;
            
            // If there is no entry for uniqueId, savedData stays null and every compartment spawns
            // empty.
            _persistence.GetAllShelfCompartmentData().TryGetValue(uniqueId, out Dictionary<int, ShelfCompartmentData> savedData);
            
            // i follows the order of GetComponentsInChildren and becomes IndexInShelf. Saved data
            // is matched by this index, so reordering compartments in the shelf prefab would
            // attach saved articles to different compartments.
            var i                  = 0;
            var furniturePivot     = _shelf.GetComponentInChildren<FurniturePivot>();
            foreach (var shelfCompartment in _shelf.GetComponentsInChildren<ShelfCompartment>())
            {
                // The callback captures this per-iteration copy, so it keeps this compartment's
                // index even after i is incremented.
                var index = i;
                var pivot = furniturePivot.transform;
                var compartment = shelfCompartment.transform;
                // onBeforeSpawned sets the values before the object is spawned on the network, so
                // they are already present when it spawns.
                Runner.Spawn(shelfCompartmentInStorePrefab, onBeforeSpawned: (_,s) =>
                {
                    var shelfCompartmentInStore = s.GetComponent<ShelfCompartmentInStore>();
                    shelfCompartmentInStore.ShelfInStore = this;
                    
                    // set properties relative to furniture pivot because that's what we need to reposition the items when the shelf is moved
                    shelfCompartmentInStore.PositionRelativeToFurniturePivot = pivot.InverseTransformPoint(compartment.position);
                    // Example: if the pivot and the compartment are both rotated 90° about Y, the
                    // stored relative rotation is identity.
                    shelfCompartmentInStore.RotationRelativeToFurniturePivot = Quaternion.Inverse(pivot.rotation) * compartment.rotation;
                    
                    shelfCompartmentInStore.IndexInShelf = index;
                    
                    // A compartment with no saved entry at its index stays empty.
                    if (savedData != null && savedData.TryGetValue(index, out var data))
                    {
                        // A null articleId leaves ArticleByteId unset, but SpawnArticlesWithDelay
                        // is still called with the saved count.
                        if (data.articleId != null)
                        {
                            shelfCompartmentInStore.ArticleByteId = data.articleId.ToArticleByteId();
                        }
                        // This call is not awaited, so compartment spawning continues while this
                        // compartment's articles spawn.
                        SpawnArticlesWithDelay(shelfCompartmentInStore, data.articleId, data.articleCount);
                    }
                });
                i++;
                await Task.Delay(20);
            }
        }

        private async void SpawnArticlesWithDelay(ShelfCompartmentInStore shelfCompartmentInStore, string articleId, int articleCount)
        {
            // Example: a saved count of 40 logs the warning and spawns 32. A negative count is
            // clamped to 0 without a warning.
            if (articleCount > 32)
            {
                SLog.Warn($"Article count would exceed limit of [{32}] for article in shelf " +
                          "compartments. Clamping value to stay in limits.");
            }
            articleCount = Mathf.Clamp(articleCount, 0, 32);
            for (var i = 0; i < articleCount; i++)
            {
                // Each article's ArticleByteId is set before it spawns, and it is added to the
                // compartment's list only after Spawn returns.
                var articleInStoreNetworkObject = Runner.Spawn(articleInStorePrefab, onBeforeSpawned:
                    (_, o) => { o.GetComponent<ArticleInStore>().ArticleByteId = articleId.ToArticleByteId(); });
                shelfCompartmentInStore.ArticleInStoreList.Add(articleInStoreNetworkObject.GetComponent<ArticleInStore>());
                // With 20 ms between articles, a full compartment of 32 takes at least about 640
                // ms.
                await Task.Delay(20);
            }
        }

        #endregion 
    }
}
