/*
 * Networked article box that holds up to 16 articles of one article id. Once the id is valid,
 * Initialize builds the matching box visual, fits the interaction colliders to it and seats each
 * article in a socket. Initialize is re-entered from the label and open-state handlers, and the
 * existing visual makes repeat calls return early. The state-authority peer fills the box through
 * PutArticleIntoBox and stores its id, pose, count and open flag in persistence under
 * articleBoxId.
 */
using System.Linq;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common._placer;
using _scripts._by_scene._store._delivery._common_box;
using Fusion;
using ModestTree;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleSaveSystem.Core;
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.Box;
using JaldaLor.ShopSimulatorModding.Shelf;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._delivery._article_box
{
    public class ArticleBoxInStore : CommonBoxInStore
    {
        [SerializeField] private ArticleBoxSockets articleBoxSockets;
        /// <summary>
        /// Capacity 16 is the hard limit that IsFull and PutArticleIntoBox also check.
        /// </summary>
        [Networked, Capacity(16)] public NetworkLinkedList<_article.ArticleInStore> ArticleInStoreList { get; }
        [Networked] public byte ArticleByteId { get; set; }
        /// <summary>
        /// A change on any peer runs OnIsOpenChanged, which drives the box animator.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnIsOpenChanged))] public NetworkBool IsOpen { get; set; }

        public string articleBoxId;

        [InjectOptional]
        private DiContainer _diContainer;

        [InjectOptional]
        private _save_system.Persistence _persistence;

        private ArticleBox? _articleBox;

        protected override void OnInitializeInStore()
        {
            Initialize();
        }

        private void Initialize()
        {
            // The article id picks the box prefab, so nothing is built until it is valid.
            if (!_article.IdParsingExtensionMethods.IsValidArticleId(this.ArticleByteId)) return;
            if (_articleBox) return;

            // Collected before spawning, so the spawned box's own colliders are not in this list.
            var interactionTargets = GetComponentsInChildren<BoxCollider>().ToList();

            _articleBox = _diContainer.InstantiatePrefabForComponent<ArticleBox>(
                contentProvider.GetArticleBox(this.ArticleByteId.ToArticleStringId()),
                GetInterpolationTarget());
            _articleBox.transform.localPosition = Vector3.zero;

            var spawnedBoxCollider = _articleBox.GetComponentInChildren<BoxCollider>();
            // Only the spawned collider's shape is used: a centre of (0, 0.2, 0) with a local
            // position of (0, 0.1, 0) gives every target a centre of (0, 0.3, 0).
            spawnedBoxCollider.enabled = false;

            foreach (var interactionTarget in interactionTargets)
            {
                interactionTarget.center = spawnedBoxCollider.center + spawnedBoxCollider.transform.localPosition;
                interactionTarget.size = spawnedBoxCollider.size;
            }
            
            _common.OutlineAdder.AddOutlineForMultiplayerInteractionTarget(this.gameObject, Outline.Mode.OutlineVisible);

            InitializeWithVisuals(interactionTargets, _articleBox);

            // Applies an open state that may have been set before the visual existed.
            OnIsOpenChanged();

            UpdateArticleLabel();
            
            articleBoxSockets.ApplyArticleBox(_articleBox);
            // Put articles into sockets
            for (var positionInBox = 0; positionInBox < this.ArticleInStoreList.Count; positionInBox++)
            {
                var articleInStore = ArticleInStoreList[positionInBox];
                articleBoxSockets.PutArticleIntoSocket(articleInStore, positionInBox);
            }
            
            // Only the state-authority peer writes to persistence.
            if (!HasStateAuthority) return;

            // Call SaveArticleBoxData once directly and once with a delay to make sure the data is saved after all objects are initialized
            SaveArticleBoxDataInstant();
            SaveArticleBoxDataWithDelay();
        }
        
        private void UpdateArticleLabel()
        {
            Initialize();

            // Initialize may have returned early because the id was invalid, leaving no visual.
            if (!_articleBox) return;

            if (!_article.IdParsingExtensionMethods.IsValidArticleId(this.ArticleByteId)) return;

            var name = contentLocalization.ResolveShopItemName(contentProvider.GetArticle(this.ArticleByteId.ToArticleStringId()));
            SetText(name);
        }

        private void SetText(string t)
        {
            if (!_articleBox) return;

            foreach (var textMesh in _articleBox.GetComponentsInChildren<TMP_Text>())
            {
                if(FontSetter.Instance)
                    FontSetter.Instance.Set(textMesh);
                textMesh.text = t;
            }
        }

        private void OnIsOpenChanged()
        {
            Initialize();

            if (_articleBox == null) return;

            var animator = _articleBox.GetComponentInChildren<Animator>();
            animator?.SetBool("IsOpen", IsOpen);
        }

        public bool IsFull()
        {
            // Full when the sockets run out or the list reaches 16. A 12-socket box is full at 12,
            // and GetSize is 0 before ApplyArticleBox, so a box without a visual counts as full.
            var hasFreeSpaces = ArticleInStoreList.Count < articleBoxSockets.GetSize();
            var isArticleBoxFull = ArticleInStoreList.Count >= 16;

            return !hasFreeSpaces || isArticleBoxFull;
        }

        public bool IsEmpty()
        {
            return ArticleInStoreList.IsEmpty();
        }

        /// <summary>
        /// Declared with new, so which method runs depends on the static type of the reference. It
        /// returns false until the visual exists.
        /// </summary>
        public new bool SupportsArticleSize(Article article)
        {
            if (!_articleBox) return false;

            var articleSize = article.GetArticleSize();

            return _articleBox.SupportsArticleSize(articleSize);
        }

        public void PutArticleIntoBox(_article.ArticleInStore articleInStore)
        {
            if (!HasStateAuthority) return;
            if (ArticleInStoreList.Count >= 16) return;

            // The box takes the article's id when it has none or a different one, so the id always
            // follows the last article added.
            if (!_article.IdParsingExtensionMethods.IsValidArticleId(this.ArticleByteId) ||
                this.ArticleByteId != articleInStore.ArticleByteId)
            {
                ArticleByteId = articleInStore.ArticleByteId;
            }

            ArticleInStoreList.Add(articleInStore);
            // The index is the new entry's position: adding to a list of 3 passes 3.
            articleInStore.AssignArticleBox(this, ArticleInStoreList.Count - 1);
        }

        protected override float GetBoxYInFrontOfPlayer()
        {
            return 1.25f;
        }
        
        public void SaveArticleBoxDataWithDelay(float delay = 1f)
        {
            // The delay is in the units Coroutines.InvokeAction uses, and the save runs again
            // after it.
            StartCoroutine(Coroutines.InvokeAction(SaveArticleBoxDataInstant, delay));
        }

        private void SaveArticleBoxDataInstant()
        {
            if (!HasStateAuthority) return;

            // Stores the article count, not the articles themselves, along with the world pose of
            // GetBox.
            ArticleBoxData articleBoxData = new ArticleBoxData(
                this.ArticleByteId.ToArticleStringId(),
                GetBox().transform.position,
                GetBox().transform.rotation,
                ArticleInStoreList.Count, 
                IsOpen);
            _persistence.AddArticleBoxData(articleBoxId, articleBoxData);
        }

        public void RemoveArticleBoxFromPersistence()
        {
            _persistence.RemoveArticleBoxData(articleBoxId);
        }
    }
}
