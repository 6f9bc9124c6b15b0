/*
 * Represents one compartment of a networked shelf. It holds up to 32 articles in a networked list,
 * lays them out on sockets copied from the furniture's compartment template, keeps the price label
 * current, and persists the article id and count. On initialization it registers itself in a
 * static list, builds the collider and sockets, refreshes the label and snaps already present
 * articles onto sockets. Changes to the article id or to the list trigger render callbacks on
 * every peer; these animate articles into sockets and update the label, and on the state authority
 * they also save compartment data. The state authority also restocks automatically in OnUpdate,
 * buying one article whenever a random 12–16 second timer has armed it and every condition holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._character_selection;
using _scripts._by_scene._store._checking;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._pricing;
using _scripts._by_scene._store._shop_level;
using _scripts._by_scene._store._statistics;
using _scripts._save_system;
using Fusion;
using ModestTree;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleLocalization.Unity.Extensions;
using Produktivkeller.SimpleLogging;
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.Shelf;
using UnityEngine;
using Zenject;
using static _scripts._by_scene._store._article.IdParsingExtensionMethods;

namespace _scripts._by_scene._store._shelf
{
    /// <summary>
    /// Serializable record of one compartment's article id string and article count, written by
    /// SaveShelfCompartmentData.
    /// </summary>
    [Serializable]
    public class ShelfCompartmentData
    {
        public string articleId;
        public int articleCount;

        public ShelfCompartmentData
        (
            string articleId,
            int articleCount
        )
        {
            this.articleId = articleId;
            this.articleCount = articleCount;
        }
    }

    public partial class ShelfCompartmentInStore : NetworkBehaviourInStore
    {
        /// <summary>
        /// Every compartment adds itself here during store initialization.
        /// </summary>
        public static List<ShelfCompartmentInStore> All = new();

        [SerializeField] private PriceLabelInStore priceLabelInStore;
        [SerializeField] private Transform          worldSpacePointerTarget;

        /// <summary>
        /// The owning shelf and the pose relative to its furniture pivot are applied in Spawned;
        /// IndexInShelf selects which compartment of the furniture template this one copies.
        /// </summary>
        [Networked] public ShelfInStore ShelfInStore                        { get; set; }
        [Networked] public Vector3      PositionRelativeToFurniturePivot    { get; set; }
        [Networked] public Quaternion   RotationRelativeToFurniturePivot    { get; set; }
        [Networked] public int          IndexInShelf                        { get; set; }

        /// <summary>
        /// A value of 0 counts as "no article" in OnUpdate. Each change calls OnArticleIdChanged on
        /// every peer.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnArticleIdChanged))]
        public byte ArticleByteId { get; set; }

        /// <summary>
        /// The capacity of 32 matches the hard limit checked in PutArticleIntoShelf and
        /// ArticleCanBePutIntoShelf. An article at list index i sits on socket i of its size's
        /// socket list.
        /// </summary>
        [Networked, Capacity(32), OnChangedRender(nameof(OnArticleInStoreListChanged))]
        public NetworkLinkedList<ArticleInStore> ArticleInStoreList { get; }

        [Inject] private DiContainer _diContainer;
        [Inject] private SignalBus   _signalBus;

        [Inject] private Persistence           _persistence;
        [Inject] private CheckingCanvas        _checkingCanvas;
        [Inject] private CharacterSelection    _characterSelection;

        /// <summary>
        /// Socket transforms grouped by article size, built in CreateColliderAndSockets; this stays
        /// null if the furniture could not be resolved.
        /// </summary>
        private Dictionary<ArticleSize, List<Transform>> _socketsByArticleSize;
        private List<Transform>                          _customerSockets;
        /// <summary>
        /// Armed by the timer coroutine and disarmed by every failed check or completed purchase in
        /// OnUpdate.
        /// </summary>
        private bool                                     _allowAutomaticRestocking;
        /// <summary>
        /// Prevents a second restocking timer from starting while one is pending.
        /// </summary>
        private bool                                     _automaticRestockingCoroutineIsRunning;

        private ShelfType _shelfType;

        /// <summary>
        /// Set by TakeArticle; automatic restocking pauses for 10 seconds after it.
        /// </summary>
        private float _timeWhenPlayerTookArticle;

        public Transform GetPointerTarget()
        {
            return worldSpacePointerTarget;
        }

        /// <summary>
        /// The compartment is parented to the shelf's furniture pivot first, so the networked local
        /// pose that follows is interpreted relative to that pivot.
        /// </summary>
        public override void Spawned()
        {
            var t = transform;
            t.SetParent(ShelfInStore.GetComponentInChildren<FurniturePivotInStore>().transform);
            t.localPosition = PositionRelativeToFurniturePivot;
            t.localRotation = RotationRelativeToFurniturePivot;
        }

        /// <summary>
        /// CreateColliderAndSockets must run first: it sets _shelfType and fills the socket lists
        /// that MoveArticlesToShelfCompartmentAfterSpawn indexes into.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            All.Add(this);

            CreateColliderAndSockets();
            OnArticleIdChanged();

            _signalBus.Subscribe<PricePerArticleChangedSignal>(UpdateArticleLabel);

            MoveArticlesToShelfCompartmentAfterSpawn();
        }


        /// <summary>
        /// Each failed check disarms the flag. A timer that is already pending keeps running, and
        /// when it fires, a purchase happens only if every check passes on that later frame.
        /// </summary>
        protected override void OnUpdate()
        {
            if (!HasStateAuthority)
            {
                _allowAutomaticRestocking = false;
                return;
            }

            if (!Object || ArticleByteId == 0)
            {
                _allowAutomaticRestocking = false;
                return;
            }

            // Restocking waits while the checking canvas or the character selection is visible.
            if (!_checkingCanvas.IsHidden() || !_characterSelection.IsHidden())
            {
                _allowAutomaticRestocking = false;
                return;
            }

            if (Time.time < _timeWhenPlayerTookArticle + 10)
            {
                _allowAutomaticRestocking = false;
                return;
            }

            if (!_persistence.IsAutomaticRestockingEnabled(ArticleByteId.ToArticleStringId()))
            {
                _allowAutomaticRestocking = false;
                return;
            }

            var article = contentProvider.GetArticle(ArticleByteId.ToArticleStringId());
            // The price comes from the daily price changes, and the purchase is skipped if the
            // money cannot cover it.
            var purchasePrice = DailyPriceChanges.Instance.GetPurchasePrice(article);

            if (!Money.Instance.HasEnoughMoney(purchasePrice))
            {
                _allowAutomaticRestocking = false;
                return;
            }

            if (!ArticleCanBePutIntoShelf(ArticleByteId.ToArticleStringId()))
            {
                _allowAutomaticRestocking = false;
                return;
            }

            // When armed and all checks pass, this pays, records the cost with amount 0, grants 1
            // XP, spawns the article and shelves it. Because the flag is cleared and no timer is
            // running, a new 12–16 second timer starts on this same frame, so consecutive
            // purchases are that far apart.
            if (_allowAutomaticRestocking)
            {
                Money.Instance.SpendMoney(purchasePrice);
                Statistics.Instance.TrackArticleCosts(purchasePrice, amount: 0);
                ShopLevel.Instance.EarnXp(1);
                var articleInStore = BoxSpawnPosition.Instance.SpawnArticleForAutomaticRestocking(article.GetId());
                articleInStore.AssignShelfCompartment();
                PutArticleIntoShelf(articleInStore);
                _allowAutomaticRestocking = false;
            }

            if (_allowAutomaticRestocking)
            {
                return;
            }

            if (_automaticRestockingCoroutineIsRunning)
            {
                return;
            }

            // This stops every coroutine on this behaviour, not only restocking timers, before
            // starting the new timer.
            StopAllCoroutines();
            _automaticRestockingCoroutineIsRunning = true;

            StartCoroutine
            (
                Coroutines.InvokeAction(() =>
                    {
                        _allowAutomaticRestocking               = true;
                        _automaticRestockingCoroutineIsRunning = false;
                    },
                    UnityEngine.Random.Range(12.0f, 16.0f))
            );
        }

        /// <summary>
        /// Polls every 100 ms until contentProvider is available, then places each present article
        /// on the socket with the same index at zero local offset, without animation.
        /// </summary>
        private async void MoveArticlesToShelfCompartmentAfterSpawn()
        {
            while (contentProvider == null)
            {
                await Task.Delay(100);
            }

            var index = 0;
            while (index < ArticleInStoreList.Count
            )
            {
                var articleInStore = ArticleInStoreList.Get(index);
                if (articleInStore)
                {
                    var article = contentProvider.GetArticle(articleInStore.ArticleByteId.ToArticleStringId());
                    var socket = _socketsByArticleSize[article.GetArticleSize()][index];
                    articleInStore.transform.SetParent(socket);
                    articleInStore.transform.localPosition = Vector3.zero;
                    articleInStore.transform.localRotation = Quaternion.identity;
                }

                index += 1;
            }
        }

        public Transform GetRandomCustomerSocket()
        {
            // Picks uniformly among all customer sockets, since the integer Random.Range excludes
            // its upper bound; returns null if sockets were never built.
            return _customerSockets != null ? _customerSockets[UnityEngine.Random.Range(0, _customerSockets.Count)] : null;
        }

        /// <summary>
        /// If the furniture is missing, the socket collections stay null. If IndexInShelf is out of
        /// range, they are created but stay empty, so ArticleCanBePutIntoShelf then finds no
        /// sockets for any size.
        /// </summary>
        private void CreateColliderAndSockets()
        {
            var furniture = contentProvider.GetFurniture(ShelfInStore.FurnitureId.Value);

            if (!furniture)
            {
                return;
            }

            _socketsByArticleSize ??= new Dictionary<ArticleSize, List<Transform>>();
            _customerSockets      ??= new List<Transform>();

            // Including inactive compartments keeps IndexInShelf aligned with the full list of
            // template compartments.
            var shelfCompartments = furniture.GetComponentsInChildren<ShelfCompartment>
                                                      (includeInactive: true)
                                             .ToList();

            if (IndexInShelf >= shelfCompartments.Count)
            {
                SLog.Error
                (
                    $"Index in shelf [{IndexInShelf}] on [{gameObject.BuildFullName()}] is not valid for " +
                    $"count of shelf compartments [{shelfCompartments.Count}]."
                );
                return;
            }

            var shelfCompartment = shelfCompartments[IndexInShelf];
            var priceLabel = shelfCompartment.GetComponentInChildren<PriceLabelPosition>
                (includeInactive: true);

            // Shelf type
            _shelfType = shelfCompartment.GetShelfType();

            // Price label
            var priceLabelGO = _diContainer.InstantiatePrefabForComponent<PriceLabel>
                (shelfCompartment.GetPriceLabel());
            // The label prefab keeps its local pose under priceLabelInStore, which is then moved
            // to the template's PriceLabelPosition local pose.
            priceLabelGO.transform.SetParent(priceLabelInStore.transform, worldPositionStays: false);
            priceLabelInStore.transform.localPosition = priceLabel.transform.localPosition;
            priceLabelInStore.transform.localRotation = priceLabel.transform.localRotation;

            // Outline
            var outline = priceLabelInStore.gameObject.AddComponent<Outline>();
            outline.OutlineWidth = 10f;
            outline.OutlineColor = Color.white;
            outline.enabled      = false;
            priceLabelInStore.GetComponent<_modules._simple_fusion._scripts._player.MultiplayerInteractionTarget>().SetOutline(outline);

            // Customer sockets
            var customerSockets = shelfCompartment.GetCustomerSockets().GetCustomerSockets().Where(c => c);
            foreach (var customerSocket in customerSockets)
            {
                var customerSocketGameObject = new GameObject("Customer Socket");
                customerSocketGameObject.transform.SetParent(transform, worldPositionStays: false);
                // The socket's world position is converted into the template compartment's local
                // space and reused as a local position here, reproducing the template layout;
                // rotation is not copied.
                var localPositionInBox = shelfCompartment.transform.InverseTransformPoint
                    (customerSocket.transform.position);
                customerSocketGameObject.transform.localPosition = localPositionInBox;

                _customerSockets.Add(customerSocketGameObject.transform);
            }

            // BoxCollider
            var boxCollider = GetComponent<BoxCollider>();
            boxCollider.center = shelfCompartment.GetComponent<BoxCollider>().center;
            boxCollider.size   = shelfCompartment.GetComponent<BoxCollider>().size;

            // Sockets for articles
            foreach (var articleSize in shelfCompartment.GetArticleSizes())
            {
                if (!_socketsByArticleSize.ContainsKey(articleSize))
                {
                    _socketsByArticleSize.Add(articleSize, new List<Transform>());
                }

                var articleSockets = shelfCompartment.GetArticleSockets(articleSize);
                var articleSocketGameObject = new GameObject($"Article Sockets [{articleSize.id}]");
                articleSocketGameObject.transform.SetParent(transform, worldPositionStays: false);

                foreach (var articleSocket in articleSockets.GetComponentsInChildren<ArticleSocket>())
                {
                    var socketGameObject = new GameObject($"Article Socket [{articleSize.id}]");
                    socketGameObject.transform.SetParent(articleSocketGameObject.transform);
                    socketGameObject.transform.localPosition = articleSocket.transform.localPosition;
                    socketGameObject.transform.localRotation = articleSocket.transform.localRotation;
                    _socketsByArticleSize[articleSize].Add(socketGameObject.transform);
                }
            }
        }

        /// <summary>
        /// Only the state authority changes the list, and a full list makes this a silent no-op.
        /// Shelf type and free sockets are not checked here; OnUpdate calls
        /// ArticleCanBePutIntoShelf first.
        /// </summary>
        public void PutArticleIntoShelf(ArticleInStore articleInStore)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            if (ArticleInStoreList.Count >= 32)
            {
                return;
            }

            // An empty compartment, or one whose id differs, switches to the incoming article's id
            // and records customer interest in it.
            if (!IsValidArticleId(ArticleByteId) || ArticleByteId != articleInStore.ArticleByteId)
            {
                ArticleByteId = articleInStore.ArticleByteId;
                _persistence.AddArticleThatCustomersAreInterestedIn(articleInStore.ArticleByteId.ToArticleStringId());
            }

            ArticleInStoreList.Add(articleInStore);
        }

        /// <summary>
        /// Label visibility and content update on every peer, but only the state authority saves.
        /// </summary>
        private void OnArticleIdChanged()
        {
            var isArticleSet = IsValidArticleId(ArticleByteId);
            this.priceLabelInStore.SetActive(isArticleSet);

            UpdateArticleLabel();

            if (!HasStateAuthority)
            {
                return;
            }

            SaveShelfCompartmentData();
        }

        /// <summary>
        /// With no network object or no valid id, the label keeps whatever it showed before.
        /// </summary>
        private void UpdateArticleLabel()
        {
            if (!Object)
            {
                return;
            }

            if (!IsValidArticleId(ArticleByteId))
            {
                return;
            }

            var article = contentProvider.GetArticle(ArticleByteId.ToArticleStringId());
            priceLabelInStore.Apply(ArticleInStoreList.Count, article);
        }

        /// <summary>
        /// Returns early before sockets are built. Otherwise it re-places every article, not only
        /// new ones, at the socket matching its list index.
        /// </summary>
        private void OnArticleInStoreListChanged()
        {
            if (_socketsByArticleSize == null)
            {
                return;
            }

            var index = 0;
            while (index < ArticleInStoreList.Count
            )
            {
                var articleInStore = ArticleInStoreList.Get(index);

                if (articleInStore)
                {
                    var article = contentProvider.GetArticle(articleInStore.ArticleByteId.ToArticleStringId());
                    var socket = _socketsByArticleSize[article.GetArticleSize()][index];
                    // Automatically restocked articles pop in: a money popup shows the negative
                    // purchase price 0.2 above the socket, the article starts at zero scale, moves
                    // instantly and plays the restocking animation. Other articles animate to the
                    // socket and return to scale 1.
                    if (articleInStore.AlterAnimationForAutomaticRestocking())
                    {
                        MoneyPopupSpawner.Instance.Spawn(socket.transform.position + Vector3.up * 0.2f,
                            Vector3.forward * 0.2f, -DailyPriceChanges.Instance.GetPurchasePrice(article),
                            true, 0.2f, true);
                        articleInStore.transform.localScale = Vector3.zero;
                        articleInStore.InstantMovementToNewParent(socket);
                        var restockingAnimation = articleInStore.GetComponent<ArticleAutomaticRestockingAnimations>();
                        if (restockingAnimation == null)
                        {
                            restockingAnimation =
                                articleInStore.gameObject.AddComponent<ArticleAutomaticRestockingAnimations>();
                        }

                        restockingAnimation.StartAnimations();
                    }

                    else
                    {
                        articleInStore.AnimateMovementToNewParent(socket);
                        articleInStore.Scale(1f);
                    }
                }

                index += 1;
            }

            UpdateArticleLabel();

            if (!HasStateAuthority)
            {
                return;
            }

            SaveShelfCompartmentData();
        }

        /// <summary>
        /// Rejects a full list and a different article while at least one article is present. An
        /// empty list accepts any article even if a stale id remains. For example, with id A and 0
        /// articles, article B passes this check.
        /// </summary>
        public bool ArticleCanBePutIntoShelf(string articleId)
        {
            if (ArticleInStoreList.Count >= 32)
            {
                return false;
            }

            var isEmptyOrSameArticle = !IsValidArticleId(ArticleByteId) ||
                                       articleId == ArticleByteId.ToArticleStringId();

            var hasArticleTypeSet = ArticleInStoreList.Count >= 1;

            //If the shelf compartment has an article type set, the new article needs to match that type
            if (!isEmptyOrSameArticle && hasArticleTypeSet
            )
            {
                return false;
            }

            if (contentProvider == null)
            {
                return false;
            }

            var article = contentProvider.GetArticle(articleId);

            // The article's shelf type id must equal this compartment's shelf type id.
            if (article.GetShelfType().id != _shelfType.id)
            {
                return false;
            }

            if (!_socketsByArticleSize.ContainsKey(article.GetArticleSize()))
            {
                return false;
            }

            // There must be a free socket of the article's size; for example, 6 sockets with 6
            // articles already present returns false.
            return _socketsByArticleSize[article.GetArticleSize()].Count > ArticleInStoreList.Count;
        }

        public bool HasAtLeastOneOf(string articleId)
        {
            // Reports nothing while this object or its shelf is gone, or while the shelf is being
            // edited.
            if (!Object || !ShelfInStore.Object || ShelfInStore.IsBeingEdited)
            {
                return false;
            }

            return articleId == ArticleByteId.ToArticleStringId() &&
                   !ArticleInStoreList.IsEmpty();
        }

        /// <summary>
        /// Removes and returns the last list entry, or returns null when the list is empty. Unlike
        /// TakeArticle, it does not check authority or pause restocking.
        /// </summary>
        public ArticleInStore PickUp()
        {
            var articleInStore = ArticleInStoreList.LastOrDefault();
            if (articleInStore)
            {
                ArticleInStoreList.Remove(articleInStore);
            }

            return articleInStore;
        }

        public bool IsEmpty()
        {
            return ArticleInStoreList.Count == 0;
        }

        /// <summary>
        /// Persisted per shelf unique id and IndexInShelf; the count is the current list length.
        /// </summary>
        private void SaveShelfCompartmentData()
        {
            var shelfUniqueId = ShelfInStore.uniqueId;

            var data = new ShelfCompartmentData
            (
                articleId: ArticleByteId.ToArticleStringId(),
                articleCount: ArticleInStoreList.Count
            );

            _persistence.SetShelfCompartmentData
                (shelfUniqueId, IndexInShelf, data);
        }

        /// <summary>
        /// Stamping the time pauses automatic restocking in OnUpdate for the next 10 seconds.
        /// </summary>
        public void TakeArticle(ArticleInStore articleInStore)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            ArticleInStoreList.Remove(articleInStore);
            _timeWhenPlayerTookArticle = Time.time;
        }
    }
}
