/*
 * Networked click-and-collect table in the store. On initialization it spawns the table model from
 * content, adds a green outline, places an interaction collider on it and subscribes so that an
 * extension progression change moves it onto a marker object. Other code lights the outline by
 * calling ActivateOutlineForThisFrame each frame and hands in boxes through TakeDelivery. On the
 * state authority, TakeDelivery compares the box against its order, pays money and XP, records
 * statistics and notifies every player, then finishes the order and despawns the box.
 */
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._common._placer;
using _scripts._by_scene._store._computer._click_and_collect_application;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._progression;
using _scripts._by_scene._store._shop_level;
using _scripts._by_scene._store._statistics;
using ModestTree;
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.Click_and_Collect;
using JaldaLor.ShopSimulatorModding.Environment;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._click_and_collect
{
    public class ClickAndCollectTableInStore : NetworkBehaviourInStore
    {
        [SerializeField] private BoxCollider boxCollider;
        
        [Inject] private DiContainer _diContainer;
        [Inject] private SignalBus _signalBus;
        [Inject] private ClickAndCollectOrders _clickAndCollectOrders;
        [Inject] private PlayerManager _playerManager;
        
        // references
        private ClickAndCollectTable _clickAndCollectTable;
        private ClickAndCollectTableMarker _clickAndCollectTableMarker;
        private Outline _outline;
        
        /// <summary>
        /// Per-frame request flag: set by ActivateOutlineForThisFrame, then applied and cleared in
        /// LateUpdate.
        /// </summary>
        private bool _outlineActive = false;

        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<ExtensionProgressionStateChangedSignal>(OnExtensionProgressionStateChanged);
            CreateVisuals();
        }

        private void OnExtensionProgressionStateChanged()
        {
            MoveToMarker();
        }

        private void MoveToMarker()
        {
            // Only the state authority moves the table.
            if (!HasStateAuthority)
            {
                return;
            }

            if (_clickAndCollectTable == null)
            {
                return;
            }

            // The marker is found lazily by scene search, then moved to and destroyed, so it is
            // used at most once. With no marker, the table stays where it is.
            if (_clickAndCollectTableMarker == null)
            {
                _clickAndCollectTableMarker = FindObjectOfType<ClickAndCollectTableMarker>();
            }

            if (_clickAndCollectTableMarker == null)
            {
                return;
            }

            var clickAndCollectTableMarkerTransform = _clickAndCollectTableMarker.transform;
            transform.SetPositionAndRotation(clickAndCollectTableMarkerTransform.position,
                                             clickAndCollectTableMarkerTransform.rotation);
            Destroy(_clickAndCollectTableMarker.gameObject);
        }

        private void CreateVisuals()
        {
            // Guards against spawning a second model.
            if (_clickAndCollectTable != null)
            {
                return;
            }

            _clickAndCollectTable =
                _diContainer.InstantiatePrefabForComponent<ClickAndCollectTable>(contentProvider
                                                                                     .GetClickAndCollectTable(),
                                                                                 transform);
            _outline = OutlineAdder.AddOutline(_clickAndCollectTable.gameObject, Outline.Mode.OutlineAll);
            _outline.OutlineColor = Color.green;

            InteractionColliderPlacer.Place<ClickAndCollectTableInteractionCollider>(_clickAndCollectTable, boxCollider, true);
        }

        private void LateUpdate()
        {
            if (_clickAndCollectTable == null)
            {
                return;
            }

            // LateUpdate runs after every Update, so a request made in any Update this frame shows
            // now. Without a new request next frame, the outline turns off.
            _outline.enabled = _outlineActive;
            _outlineActive = false;
        }

        public void ActivateOutlineForThisFrame()
        {
            _outlineActive = true;
        }

        public void TakeDelivery(ClickAndCollectBoxInStore clickAndCollectBoxInStore)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            var tooManyArticles = new Dictionary<Article, int>();
            var missingArticles = new Dictionary<Article, int>();
            var priceOfMissingArticles = 0;

            var clickAndCollectItem = clickAndCollectBoxInStore.ClickAndCollectItem;
            var articlesInBoxCountByArticle = clickAndCollectBoxInStore.GetUniqueArticlesWithCount();
            // The first pass walks the order lines. An article absent from the box counts its full
            // amount as missing, a short article counts the difference, and a surplus is recorded
            // as too many. Missing units add amount times the line's price to the penalty base.
            foreach (var clickAndCollectArticle in clickAndCollectItem.ClickAndCollectArticleList)
            {
                var article = contentProvider.GetArticle(clickAndCollectArticle.ArticleId.Value);
                if (!articlesInBoxCountByArticle.ContainsKey(article))
                {
                    missingArticles[article] = clickAndCollectArticle.Amount;
                    priceOfMissingArticles += missingArticles[article] * clickAndCollectArticle.PricePerArticle;
                    continue;
                }

                if (articlesInBoxCountByArticle[article] < clickAndCollectArticle.Amount)
                {
                    missingArticles[article] = clickAndCollectArticle.Amount -
                                               articlesInBoxCountByArticle[article];
                    priceOfMissingArticles += missingArticles[article] * clickAndCollectArticle.PricePerArticle;
                    continue;
                }

                if (articlesInBoxCountByArticle[article] > clickAndCollectArticle.Amount)
                {
                    tooManyArticles[article] = articlesInBoxCountByArticle[article] - clickAndCollectArticle.Amount;
                }
            }

            // The second pass catches box articles that appear on no order line; all of their
            // units count as too many.
            foreach (var boxArticle in articlesInBoxCountByArticle)
            {
                var article = contentProvider.GetArticle(boxArticle.Key.GetId());
                if (clickAndCollectItem.ClickAndCollectArticleList
                                       .All(c => c.ArticleId.Value != article.GetId()))
                {
                    tooManyArticles[article] = articlesInBoxCountByArticle[article];
                }
            }

            var moneyToEarn = clickAndCollectItem.CalculateSum();
            // A perfect box gets the order sum times 1.5, truncated, plus 50 XP. Any missing or
            // extra article drops the bonus and gives 25 XP; extra articles cost nothing beyond
            // the lost bonus.
            if (tooManyArticles.IsEmpty() && missingArticles.IsEmpty())
            {
                moneyToEarn = (int)(moneyToEarn * 1.5f);
                ShopLevel.Instance.EarnXp(50);
            }
            else
            {
                ShopLevel.Instance.EarnXp(25);
            }

            // Missing units are charged at 1.5 times their price and the result is floored at
            // zero: a sum of 1000 with two missing units at 100 gives 1000 - 300 = 700.
            moneyToEarn -= (int)(priceOfMissingArticles * 1.5f);
            moneyToEarn = Mathf.Clamp(moneyToEarn, 0, int.MaxValue);

            // Zero pay is neither credited nor counted as a delivery, but the players are still
            // notified.
            if (moneyToEarn > 0)
            {
                Money.Instance.EarnMoney(moneyToEarn);
                Statistics.Instance.TrackClickAndCollectDelivery(moneyToEarn);
            }

            // Each player gets an RPC with the order hash, the total missing units, the total
            // surplus units and the money earned.
            _playerManager.GetAllPlayers()
                          .ForEach(p => p.GetComponent<PlayerNotificationRPC>()
                                         .RPC_ShowNotification_ClickAndCollectOrderFinished(
                                             clickAndCollectItem.GetClickAndCollectHash(),
                                             missingArticles.Sum(pair => pair.Value),
                                             tooManyArticles.Sum(pair => pair.Value),
                                             moneyToEarn));

            // Every article in the box is recorded as sold, surplus ones included.
            foreach (var articleInStore in clickAndCollectBoxInStore.ArticlesInBox)
            {
                Statistics.Instance.TrackSoldArticle(articleInStore);
            }
            
            // The order is finished and the box despawned last, after all reads from the box are
            // done.
            _clickAndCollectOrders.Finish(clickAndCollectItem.ClickAndCollectHash.Value);
            Runner.Despawn(clickAndCollectBoxInStore.Object);
        }
    }
}
