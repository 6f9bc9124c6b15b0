/*
 * Shows a cash register's scanned articles as one row per article and price, plus a formatted
 * total. OnUpdate checks the register's scanned-article count and rebuilds the whole list when it
 * changes. A currency-change signal also triggers a rebuild, so the amounts are formatted again.
 * Rows are prefab instances created through the DI container, so their injected fields are filled.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleTools.Transform_Handling;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._money;
using _scripts._custom_settings._currency;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._cash_register
{
    public class ArticleScreen : NetworkBehaviourInStore
    {
        [SerializeField] private CashRegisterInStore cashRegisterInStore;
        [SerializeField] private TMP_Text totalText;
        [SerializeField] private Transform articleEntryContainer;
        [SerializeField] private GameObject articleEntryPrefab;
        
        [Inject] private DiContainer _diContainer;
        [Inject] private SignalBus _signalBus;

        /// <summary>
        /// Scanned-article count at the last rebuild. Only a change in this count, not in the
        /// contents, triggers a rebuild from OnUpdate.
        /// </summary>
        private int _lastCount;

        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<CurrencyChangedSignal>(OnCurrencyChanged);
            RecreateList();
        }

        public override void Despawned(Fusion.NetworkRunner runner, bool hasState)
        {
            _signalBus?.TryUnsubscribe<CurrencyChangedSignal>(OnCurrencyChanged);
        }

        private void OnCurrencyChanged()
        {
            // Syncing the count first keeps the next OnUpdate from rebuilding a second time.
            _lastCount = cashRegisterInStore.ScannedArticles.Count;
            RecreateList();
        }

        protected override void OnUpdate()
        {
            // Skips while this object, the register or the register's network object is missing.
            if (!Object || !cashRegisterInStore || !cashRegisterInStore.Object)
            {
                return;
            }

            if (cashRegisterInStore.ScannedArticles.Count != _lastCount)
            {
                _lastCount = cashRegisterInStore.ScannedArticles.Count;
                RecreateList();
            }
        }

        private void RecreateList()
        {
            ChildDeleter.DeleteAllChildren(articleEntryContainer);

            // Groups by article id and price at pick-up, so one article scanned at two prices gets
            // two rows: three scans at 199 and one at 249 give counts 3 and 1.
            var countByArticleAndPrice = new Dictionary<(string, int), int>();
            int total = 0;
            foreach (var scannedArticle in cashRegisterInStore.ScannedArticles)
            {
                var key = (scannedArticle.ArticleByteId.ToArticleStringId(), scannedArticle.PriceAtPickUp);
                if (countByArticleAndPrice.ContainsKey(key))
                {
                    countByArticleAndPrice[key]++;
                }
                else
                {
                    countByArticleAndPrice.Add(key, 1);
                }
            }

            foreach (var articleAndPriceCount in countByArticleAndPrice)
            {
                var entry = _diContainer.InstantiatePrefabForComponent<ArticleScreenEntry>(articleEntryPrefab, articleEntryContainer);
                entry.Apply(articleAndPriceCount.Key.Item1, articleAndPriceCount.Key.Item2, articleAndPriceCount.Value);
                total += entry.GetTotal();
            }

            totalText.text = Money.Instance.Format(cashRegisterInStore.GetTotalForScannedArticlesOfCurrentCustomer());
        }
    }
}
