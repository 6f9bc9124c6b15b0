/*
 * Holds the store's sale price per article as a networked map from byte article id to cents,
 * reached through the static Instance set on spawn. The state authority fills the map from
 * persistence when the store initializes. Every change to the map fires
 * PricePerArticleChangedSignal on each peer and, on the authority, writes all entries back to
 * persistence. The query methods treat ids outside 1 to 254 as having no price and fall back to
 * article data when no entry exists.
 */
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._save_system;
using Fusion;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._pricing
{
    public class Pricing : NetworkBehaviourInStore
    {
        public static Pricing Instance { get; private set; }

        [Networked, OnChangedRender(nameof(OnPricePerArticleIdChanged))]
        [Capacity(389)]
        private NetworkDictionary<byte, int> PricePerArticleId { get; }

        [Inject] private SignalBus _signalBus;
        [Inject] private ContentProvider _contentProvider;
        [Inject] private Persistence _persistence;

        public override void Spawned()
        {
            Instance = this;
        }

        protected override void OnInitializeInStore()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            LoadPricingData();
        }

        private void OnPricePerArticleIdChanged()
        {
            _signalBus.Fire<PricePerArticleChangedSignal>(new PricePerArticleChangedSignal());

            if (HasStateAuthority)
            {
                SavePricingData();
            }
        }

        public void Set(byte articleId, int priceInCents)
        {
            // Ids 0 and 255 are rejected, so only 1 to 254 are stored.
            if (articleId == 0 || articleId > 254)
            {
                return;
            }

            PricePerArticleId.Set(articleId, priceInCents);
        }
        
        public int GetPriceFor(byte articleId)
        {
            if (articleId == 0 || articleId > 254)
            {
                return 0;
            }
            
            if (!PricePerArticleId.ContainsKey(articleId))
            {
                // Without a set price, the article's daily purchase price is returned, so an
                // unpriced article reads as sold at that price.
                return DailyPriceChanges.Instance.GetPurchasePrice(
                    _contentProvider.GetArticle(IdParsingExtensionMethods.ToArticleStringId(articleId)));
            }

            return PricePerArticleId.Get(articleId);
        }
        
        public bool HasPriceSet(byte articleId)
        {
            if (articleId == 0 || articleId > 254)
            {
                return false;
            }
            
            if (!PricePerArticleId.ContainsKey(articleId))
            {
                return false;
            }

            return true;
        }

        public bool IsNonProfit(byte articleId)
        {
            if (articleId == 0 || articleId > 254)
            {
                return false;
            }
            
            // An article with no price set counts as non-profit. Otherwise, a price equal to or
            // below the article's per-unit price counts, e.g. 300 against 300.
            if (!PricePerArticleId.ContainsKey(articleId))
            {
                return true;
            }
            
            return PricePerArticleId.Get(articleId) <= _contentProvider.GetArticle(IdParsingExtensionMethods.ToArticleStringId(articleId)).GetPricePerUnit();
        }

        public int CalculateProfit(ArticleInStore articleInStore)
        {
            // The price captured at pick-up minus the per-unit price, floored at zero: picked up
            // at 250 with a per-unit price of 300 gives 0, not -50.
            return Mathf.Clamp(
                articleInStore.PriceAtPickUp -
                _contentProvider.GetArticle(IdParsingExtensionMethods.ToArticleStringId(articleInStore.ArticleByteId))
                    .GetPricePerUnit(), 0, int.MaxValue);
        }
        
        private void SavePricingData()
        {
            // Every entry is written on each change, not only the changed one.
            foreach (var idByAmount in PricePerArticleId)
            {
                _persistence.SetPricePerArticleId(IdParsingExtensionMethods.ToArticleStringId(idByAmount.Key), idByAmount.Value);
            }
        }

        private void LoadPricingData()
        {
            foreach (var (articleId, amount) in _persistence.GetPricePerArticleId())
            {
                PricePerArticleId.Set(IdParsingExtensionMethods.ToArticleByteId(articleId), amount);
            }
        }
    }
}
