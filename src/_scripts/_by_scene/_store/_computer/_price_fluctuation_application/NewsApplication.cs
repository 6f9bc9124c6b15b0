/*
 * Renders the news screen of the store computer as one rich-text string built from the day's price
 * state in DailyPriceChanges. Every launch and every purchase-price, market-price or reset signal
 * rebuilds the whole text. UpdateTexts writes up to three sections in a fixed order: market
 * changes, purchase changes, then resets, each under a localized header. When there are no changes
 * and no resets, it shows a localized default message instead. AppendPriceChanges turns each
 * stored price factor into a percentage line, and AppendPriceResets lists items that are back at
 * their base price.
 */
using System.Text;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._price_fluctuation;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._computer._price_fluctuation_application
{
    public class NewsApplication : ComputerApplication
    {
        [SerializeField] private TMP_Text newsText;
        
        [Inject] private SignalBus _signalBus;
        [Inject] private ContentLocalization _contentLocalization;

        /// <summary>
        /// Subscriptions are made on every peer, not only the authority, so each peer redraws its
        /// own text.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<PurchasePricesChangedSignal>(OnPurchasePriceChanged);
            _signalBus.Subscribe<MarketPricesChangedSignal>(OnMarketPriceChanged);
            _signalBus.Subscribe<PricesResetSignal>(OnPricesReset);
        }

        private void OnPurchasePriceChanged()
        {
            UpdateTexts();
        }

        private void OnMarketPriceChanged()
        {
            UpdateTexts();
        }

        protected override void OnLaunch()
        {
            UpdateTexts();
        }

        private void OnPricesReset()
        {
            UpdateTexts();
        }

        private void UpdateTexts()
        {
            var dailyPriceChanges = DailyPriceChanges.Instance;

            // The default text is chosen only when both change dictionaries and both reset sets
            // are empty; if any of them has entries, control falls through to building the
            // sections.
            var priceChanges = dailyPriceChanges.MarketPricePerArticleId;
            if (priceChanges.Count == 0)
            {
                priceChanges = dailyPriceChanges.PurchasePricePerArticleId;
                if (priceChanges.Count == 0)
                {
                    if (dailyPriceChanges.GetResetMarketPrices().Count == 0 && dailyPriceChanges.GetResetPurchasePrices().Count == 0)
                    {
                        newsText.text = Produktivkeller.SimpleCodePatterns.Singleton.SingletonMonoBehaviour<Produktivkeller.SimpleLocalization.Unity.Core.LocalizationService>.Instance.ResolveLocalizationKey("computer.news-application.default");
                        return;
                    }
                }
            }
        
            var sb = new StringBuilder();
        
            // The dictionaries are read again here because the check above may have replaced
            // priceChanges with the purchase dictionary.
            priceChanges = DailyPriceChanges.Instance.MarketPricePerArticleId;
            if (priceChanges.Count > 0)
            {
                string marketHeader = Produktivkeller.SimpleCodePatterns.Singleton.SingletonMonoBehaviour<Produktivkeller.SimpleLocalization.Unity.Core.LocalizationService>.Instance.ResolveLocalizationKey("computer.news-application.header.market");
                // Each header is followed by a blank line; the purchase and reset headers also
                // start with a newline so they stand apart from the section before them.
                sb.Append($"{FormatHeader(marketHeader)}\n");
                sb.Append("\n");
                AppendPriceChanges(sb, DailyPriceChanges.Instance.MarketPricePerArticleId, "Market");
            }

            priceChanges = DailyPriceChanges.Instance.PurchasePricePerArticleId;
            if (priceChanges.Count > 0)
            {
                string purchaseHeader = Produktivkeller.SimpleCodePatterns.Singleton.SingletonMonoBehaviour<Produktivkeller.SimpleLocalization.Unity.Core.LocalizationService>.Instance.ResolveLocalizationKey("computer.news-application.header.purchase");
                sb.Append($"\n{FormatHeader(purchaseHeader)}\n");
                sb.Append("\n");
                AppendPriceChanges(sb, DailyPriceChanges.Instance.PurchasePricePerArticleId, "Purchase");
            }

            var resetMarketPrices = dailyPriceChanges.GetResetMarketPrices();
            var resetPurchasePrices = dailyPriceChanges.GetResetPurchasePrices();

            // Market and purchase resets share one header, and market resets are listed first.
            if (resetMarketPrices.Count > 0 || resetPurchasePrices.Count > 0)
            {
                string resetHeader = Produktivkeller.SimpleCodePatterns.Singleton.SingletonMonoBehaviour<Produktivkeller.SimpleLocalization.Unity.Core.LocalizationService>.Instance.ResolveLocalizationKey("computer.news-application.header.reset");
                sb.Append($"\n{FormatHeader(resetHeader)}\n\n");

                AppendPriceResets(sb, resetMarketPrices, isMarketPrice: true);
                AppendPriceResets(sb, resetPurchasePrices, isMarketPrice: false);
            }

            newsText.text = sb.ToString();
        }
        
        /// <summary>
        /// Wraps the text in a TextMeshPro size tag and then applies bold through BoldText.
        /// </summary>
        private string FormatHeader(string text) => BoldText.ApplyTo($"<size=36>{text}</size>");

        /// <summary>
        /// type picks the branch by exact match: "Market" uses market prices and market texts, and
        /// any other value uses purchase prices and texts. Keys are article ids and values are
        /// price factors relative to the base price.
        /// </summary>
        private void AppendPriceChanges(StringBuilder sb, Fusion.NetworkDictionary<Fusion.NetworkString<Fusion._128>, float> priceDict, string type)
        {
            foreach (var kvp in priceDict)
            {
                var article = contentProvider.GetArticle(kvp.Key.ToString());
                bool isMarketPrice = type == "Market";
                
                int basePrice = isMarketPrice 
                    ? article.GetMarketPrice() 
                    : article.GetPrice();
                
                int newPrice = isMarketPrice 
                    ? DailyPriceChanges.Instance.GetMarketPrice(article) 
                    : DailyPriceChanges.Instance.GetPurchasePrice(article);
                
                // Converts the factor into a signed percentage: 1.15 gives about +15 and 0.9 gives
                // about -10. A factor of exactly 1 gives 0, which counts as a decrease below.
                float deviation = (kvp.Value - 1f) * 100;
                string changeKey = deviation > 0 ? "increase" : "decrease";

                // The localization key is built from the direction word, with a "-market" suffix
                // for market prices, so four keys are possible.
                var priceType = isMarketPrice
                    ? Produktivkeller.SimpleCodePatterns.Singleton.SingletonMonoBehaviour<Produktivkeller.SimpleLocalization.Unity.Core.LocalizationService>.Instance.ResolveLocalizationKey($"computer.news-application.price-fluctuation.{changeKey}-market")
                    : Produktivkeller.SimpleCodePatterns.Singleton.SingletonMonoBehaviour<Produktivkeller.SimpleLocalization.Unity.Core.LocalizationService>.Instance.ResolveLocalizationKey($"computer.news-application.price-fluctuation.{changeKey}");

                var itemName = _contentLocalization.ResolveShopItemName(article);
                
                // The colour follows IsPositiveChange, which depends on the price type, not on the
                // sign alone.
                bool isPositiveChange = IsPositiveChange(isMarketPrice, deviation);
                
                var detailMessage = isMarketPrice
                    ? Produktivkeller.SimpleCodePatterns.Singleton.SingletonMonoBehaviour<Produktivkeller.SimpleLocalization.Unity.Core.LocalizationService>.Instance.ResolveLocalizationKey("computer.news-application.change-detail-market")
                    : Produktivkeller.SimpleCodePatterns.Singleton.SingletonMonoBehaviour<Produktivkeller.SimpleLocalization.Unity.Core.LocalizationService>.Instance.ResolveLocalizationKey("computer.news-application.change-detail");

                var baseF = isMarketPrice
                    ? Money.Instance.Format(basePrice)
                    : Money.Instance.Format(newPrice);

                var newF = isMarketPrice
                    ? Money.Instance.Format(newPrice)
                    : Money.Instance.Format(basePrice);
                
                // The detail template is filled in this order: bold item name, bold coloured
                // absolute percentage with one decimal, direction text, then the two formatted
                // prices. For a factor of 0.9 the percentage shows as "10.0%".
                var message = string.Format(
                    detailMessage,
                    BoldText.ApplyTo(itemName),
                    BoldText.ApplyTo(ColorText.Color($"{Mathf.Abs(deviation):0.0}%", isPositiveChange)),
                    priceType,
                    baseF,
                    newF
                );

                sb.Append(message);
                sb.AppendLine();
            }
        }
        
        /// <summary>
        /// Each article id is looked up in the content provider and listed with its base price,
        /// market or purchase depending on isMarketPrice; lines follow the set's enumeration order.
        /// </summary>
        private void AppendPriceResets(StringBuilder sb, System.Collections.Generic.HashSet<string> resetPrices, bool isMarketPrice)
        {
            foreach (var itemId in resetPrices)
            {
                var article = contentProvider.GetArticle(itemId);
                var itemName = _contentLocalization.ResolveShopItemName(article);

                var message = string.Format(
                    isMarketPrice
                        ? Produktivkeller.SimpleCodePatterns.Singleton.SingletonMonoBehaviour<Produktivkeller.SimpleLocalization.Unity.Core.LocalizationService>.Instance.ResolveLocalizationKey("computer.news-application.reset-detail-market")
                        : Produktivkeller.SimpleCodePatterns.Singleton.SingletonMonoBehaviour<Produktivkeller.SimpleLocalization.Unity.Core.LocalizationService>.Instance.ResolveLocalizationKey("computer.news-application.reset-detail-purchase"),
                    BoldText.ApplyTo(itemName),
                    isMarketPrice 
                        ? Money.Instance.Format(article.GetMarketPrice())
                        : Money.Instance.Format(article.GetPrice())
                );

                sb.Append(message);
                sb.AppendLine();
            }
        }
        
        /// <summary>
        /// A rise counts as positive for market prices, and a fall counts as positive for purchase
        /// prices. A deviation of -10 is positive for purchase and negative for market, and 0 is
        /// positive for neither.
        /// </summary>
        private bool IsPositiveChange(bool isMarketPrice, float deviation)
        {
            return isMarketPrice ? deviation > 0 : deviation < 0;
        }
    }
}
