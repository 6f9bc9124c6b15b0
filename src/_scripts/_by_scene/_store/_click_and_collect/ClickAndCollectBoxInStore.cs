/*
 * A networked box holding up to 18 articles for one click-and-collect order, labelled with that
 * order's hash. On store initialization it spawns its visual model under the interpolation target,
 * reshapes its own colliders to match the model, and applies colours, decals and the label. Any
 * change to the article list refreshes the overlay if this box is the one shown. Only the state
 * authority adds articles; at day change it despawns the box, which also despawns every article
 * inside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._brand;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._click_and_collect_application;
using _scripts._by_scene._store._delivery._common_box;
using _scripts._by_scene._store._time;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Extensions;
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.Click_and_Collect;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._click_and_collect
{
    public class ClickAndCollectBoxInStore : CommonBoxInStore
    {
        [Networked] public ClickAndCollectItem ClickAndCollectItem { get; set; }

        [Networked, Capacity(18), OnChangedRender(nameof(OnArticlesInBoxChanged))]
        public NetworkLinkedList<ArticleInStore> ArticlesInBox { get; }

        [Inject] private DiContainer _diContainer;
        [Inject] private ClickAndCollectOverlay _clickAndCollectOverlay;
        [Inject] private SignalBus _signalBus;
        
        private ClickAndCollectBox _clickAndCollectBox;

        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<DayChangedSignal>(OnDayChangedSignal);
            
            // Collected before the visual is instantiated, so the list holds only the box's own
            // colliders and not the visual's.
            var originalBoxColliders = GetComponentsInChildren<BoxCollider>().ToList();
            
            _clickAndCollectBox = _diContainer.InstantiatePrefabForComponent<ClickAndCollectBox>(
                contentProvider.GetClickAndCollectBox(), GetInterpolationTarget());

            var boxColliderVisual = _clickAndCollectBox.GetComponentInChildren<BoxCollider>();
            
            // The visual's collider serves only as a template. Each original collider takes its
            // size, and its center shifted by the visual's local position.
            boxColliderVisual.enabled = false;

            foreach (var boxCollider1 in originalBoxColliders)
            {
                boxCollider1.center = boxColliderVisual.center + boxColliderVisual.transform.localPosition;
                boxCollider1.size = boxColliderVisual.size;
            }

            gameObject.AddOutlineForMultiplayerInteractionTarget();
            
            SetUpAccentColorsForContent.SetUp(_clickAndCollectBox);
            SetUpDecalsForContent.SetUp(_clickAndCollectBox);
            
            
            InitializeWithVisuals(originalBoxColliders, _clickAndCollectBox);
            
            UpdateLabel();
        }

        private void UpdateLabel()
        {
            // Skips labelling until the visual, the networked order item and that item's network
            // Object all exist.
            if (!_clickAndCollectBox || !ClickAndCollectItem
                || !ClickAndCollectItem.Object) return;
            
            _clickAndCollectBox.GetComponentsInChildren<TMP_Text>().ForEach(t =>
            {
                if (BrandInStore.Instance)
                {
                    t.color = BrandInStore.Instance.GetAccentColor().GetContrastColor();
                }
                
                t.text = ClickAndCollectItem.ClickAndCollectHash.Value;
            });
        }

        /// <summary>
        /// Counts box contents per article definition. Example: two of A and one of B give {A: 2,
        /// B: 1}, so Count is the number of distinct articles.
        /// </summary>
        public Dictionary<Article, int> GetUniqueArticlesWithCount()
        {
            var result = new Dictionary<Article, int>();
            
            foreach (var articleInStore in ArticlesInBox)
            {
                var articleForId = contentProvider.GetArticle(articleInStore.ArticleByteId.ToArticleStringId());

                if (!result.ContainsKey(articleForId))
                {
                    result.Add(articleForId, 0);
                }

                result[articleForId]++;
            }

            return result;
        }
        
        private void OnArticlesInBoxChanged()
        {
            _clickAndCollectOverlay.RefreshIfThisIsCurrentBox(this);
        }

        public bool HasEnoughSpaceForArticle()
        {
            // 18 matches the Capacity declared on ArticlesInBox.
            return ArticlesInBox.Count < 18;
        }

        public void PutArticleIntoBox(ArticleInStore articleInStore)
        {
            // Only the state authority writes the networked list; on other peers this call does
            // nothing. The article also receives a back reference to this box.
            if (!HasStateAuthority) return;
            
            ArticlesInBox.Add(articleInStore);
            articleInStore.ClickAndCollectBoxInStore = this;
        }

        private void OnDayChangedSignal()
        {
            if (!HasStateAuthority) return;
            
            Runner.Despawn(Object);
        }

        protected override void OnDespawned()
        {
            // Every peer unsubscribes, but only the state authority despawns the contained
            // articles.
            _signalBus.TryUnsubscribe<DayChangedSignal>(OnDayChangedSignal);

            if (!HasStateAuthority)
            {
                return;
            }

            foreach (var articleInStore in ArticlesInBox)
            {
                Runner.Despawn(articleInStore.Object);
            }
        }
    }
}
