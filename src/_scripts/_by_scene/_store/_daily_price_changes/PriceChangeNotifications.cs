/*
 * Turns price multiplier changes into localized notifications, each with a sound, and shows them
 * one at a time. EnqueueNotifications walks a networked map from article id to multiplier and
 * skips any entry whose multiplier matches the last one shown for that article and price kind. It
 * formats a message for each remaining entry and queues a closure that shows it. A
 * PricesResetSignal received through the SignalBus queues a reset message the same way. A single
 * coroutine drains the queue, starting one notification every five seconds, while two per-instance
 * maps remember the last shown multiplier separately for market prices and purchase prices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._localization;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Notifications;
using JaldaLor.ShopSimulatorModding.Article;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace _scripts._by_scene._store._daily_price_changes
{
    public class PriceChangeNotifications : MonoBehaviourInStore
    {
        [Inject]
        private Notifications _notifications;

        [Inject]
        private SignalBus _signalBus;

        private LocalizationService _localizationService = null!;
        private ContentLocalization _contentLocalization = null!;

        /// <summary>
        /// Each action carries the title and description built when it was queued.
        /// </summary>
        private readonly Queue<Action> _notificationQueue = new();
        /// <summary>
        /// True while the coroutine is draining the queue; it keeps a second coroutine from
        /// starting.
        /// </summary>
        private bool _isDisplayingNotifications;

        // Instance-level dictionaries to track notifications
        private readonly Dictionary<string, float> _shownMarketPriceNotifications = new();
        /// <summary>
        /// Maps each article id to the multiplier last shown for it. An entry is dropped when its
        /// price returns to 1.0, so a later change is never taken for a repeat.
        /// </summary>
        private readonly Dictionary<string, float> _shownPurchasePriceNotifications = new();

        protected override void OnInitializeInStore()
        {
            _localizationService = LocalizationService.Instance;
            _contentLocalization = ContentLocalization.Instance;
            _signalBus.Subscribe<PricesResetSignal>(OnPriceReset);
        }

        public void EnqueueNotifications(NetworkDictionary<NetworkString<_128>, float> dictionary, bool isMarketPrice)
        {
            // Updates that arrive before initialization are dropped, not queued.
            if (!IsInitialized())
            {
                return;
            }

            string notificationType = isMarketPrice ? "market" : "purchase";
            string titleKey = $"notification.price-fluctuation.{notificationType}-update";
            // The title is resolved once and shared by every entry in this batch.
            string title = _localizationService.ResolveLocalizationKey(titleKey);

            foreach (var entry in dictionary)
            {
                float newMultiplier = entry.Value;
                string articleId = entry.Key.ToString();

                // Multipliers within 0.001 count as equal, so 1.2 followed by 1.2004 is skipped.
                if (NotificationWasAlreadyShown(articleId, newMultiplier, isMarketPrice))
                {
                    continue;
                }

                string description = FormatPriceChangeNotification(articleId, newMultiplier, isMarketPrice);

                _notificationQueue.Enqueue(() =>
                {
                    _notifications.Show(title, description, 10.0f);
                    // The reset sound is chosen only when the multiplier is exactly 1; the removal
                    // below uses a 0.001 tolerance.
                    bool isResetMultiplier = newMultiplier - 1 == 0;
                    PlaySound(isResetMultiplier);
                });

                // The entry is recorded before the reset check, so a reset entry is recorded and
                // then removed at once.
                TrackNotification(articleId, newMultiplier, isMarketPrice);
                // A multiplier within 0.001 of 1.0 is deleted from both the networked map and the
                // tracking map.
                RemoveFromDictionaryIfPriceWasReset(articleId, newMultiplier, dictionary, isMarketPrice);
            }

            // A coroutine that is already running picks up the new items, because it rechecks the
            // queue count on each pass.
            if (!_isDisplayingNotifications)
            {
                StartCoroutine(ProcessNotificationQueue());
            }
        }

        Dictionary<string, float> GetTargetDictionary(bool isMarketPrice) =>
            isMarketPrice ? _shownMarketPriceNotifications : _shownPurchasePriceNotifications;

        void TrackNotification(string articleId, float newMultiplier, bool isMarketPrice)
        {
            var targetDictionary = GetTargetDictionary(isMarketPrice);
            targetDictionary[articleId] = newMultiplier;
        }

        bool NotificationWasAlreadyShown(string articleId, float newMultiplier, bool isMarketPrice)
        {
            var targetDictionary = GetTargetDictionary(isMarketPrice);
            return targetDictionary.TryGetValue(articleId, out float lastShownMultiplier) &&
                   Math.Abs(lastShownMultiplier - newMultiplier) < 0.001f;
        }

        void RemoveFromDictionaryIfPriceWasReset(
            string articleId,
            float multiplier,
            NetworkDictionary<NetworkString<_128>, float> dictionary,
            bool isMarketPrice)
        {
            if (!(Math.Abs(multiplier - 1.0f) < 0.001f))
            {
                return;
            }

            dictionary.Remove(articleId);

            var targetDictionary = GetTargetDictionary(isMarketPrice);
            targetDictionary.Remove(articleId);
        }

        string FormatPriceChangeNotification(string articleId, float priceMultiplier, bool isMarketPrice)
        {
            Article article = contentProvider.GetArticle(articleId);
            // For example, a multiplier of 1.15 gives a change of 0.15, and 0.85 gives -0.15.
            float multiplierChange = priceMultiplier - 1.0f;

            string priceType = isMarketPrice ? "market-price" : "purchase-price";
            string priceTypeText = LocalizationService.Instance.ResolveLocalizationKey($"notification.price-type.{priceType}");
            string articleHighlighted = BoldText.ApplyTo(_contentLocalization.ResolveShopItemName(article));

            // Handle price reset case separately
            if (Math.Abs(multiplierChange) == 0)
            {
                // Only an exact multiplier of 1 reaches this branch; the base price fills both the
                // old-price and the new-price slots.
                string resetKey = $"notification.price-fluctuation.reset";
                int resetPrice = isMarketPrice ? article.GetMarketPrice() : article.GetPrice();
                return string.Format(LocalizationService.Instance.ResolveLocalizationKey(resetKey),
                    priceTypeText, articleHighlighted, resetPrice, resetPrice);
            }

            // For non reset cases
            string direction = multiplierChange > 0 ? "increase" : "decrease";
            string directionText = LocalizationService.Instance.ResolveLocalizationKey($"notification.price-fluctuation.{direction}");
            string statementText = LocalizationService.Instance.ResolveLocalizationKey("notification.price-fluctuation.general-change");

            string highlightedText = BoldText.ApplyTo(ColorText.Positive(directionText));
            // The absolute value is used, so 0.85 shows as 15.0%; the direction word carries the
            // sign.
            string percentageHighlighted = BoldText.ApplyTo(
                $"{Math.Abs(multiplierChange * 100):0.0}%");

            // The placeholders receive, in order, the price type, the article name, the percentage
            // and the direction word.
            return string.Format(statementText,
                priceTypeText,
                articleHighlighted,
                percentageHighlighted,
                highlightedText);
        }

        /// <summary>
        /// Reset signals bypass the duplicate check and always play the reset sound.
        /// </summary>
        void OnPriceReset(PricesResetSignal signal)
        {
            string notificationType = signal.IsMarketPrice ? "market" : "purchase";
            string titleKey = $"notification.price-fluctuation.{notificationType}-update";
            string title = _localizationService.ResolveLocalizationKey(titleKey);

            string description = FormatPriceResetNotification(signal.ArticleId, signal.OldValue, signal.IsMarketPrice);

            _notificationQueue.Enqueue(() =>
            {
                _notifications.Show(title, description, 10.0f);
                PlaySound(true);
            });

            if (!_isDisplayingNotifications)
            {
                StartCoroutine(ProcessNotificationQueue());
            }
        }

        private string FormatPriceResetNotification(string articleId, float oldMultiplier, bool isMarketPrice)
        {
            Article article = contentProvider.GetArticle(articleId);

            string priceType = isMarketPrice ? "market-price" : "purchase-price";
            string priceTypeText = LocalizationService.Instance.ResolveLocalizationKey($"notification.price-type.{priceType}");
            string articleHighlighted = BoldText.ApplyTo(_contentLocalization.ResolveShopItemName(article));

            string resetKey = $"notification.price-fluctuation.reset";
            string resetText = LocalizationService.Instance.ResolveLocalizationKey(resetKey);
            // The old price is the base price times the old multiplier, truncated: 1.25 × 19 =
            // 23.75 gives 23.
            int oldPrice = isMarketPrice ? (int)(oldMultiplier * article.GetMarketPrice()) : (int)(oldMultiplier * article.GetPrice());
            int newPrice = isMarketPrice ? article.GetMarketPrice() : article.GetPrice();

            // Uses the same reset text as FormatPriceChangeNotification, but here the old and new
            // prices differ.
            return string.Format(resetText, priceTypeText, articleHighlighted, oldPrice, newPrice);
        }

        private void PlaySound(bool isPriceReset)
        {
            // A reset plays the Negative clip; every other change plays the Positive clip.
            string soundName = isPriceReset
                ? "/SFX/Shop/Price Fluctuation/Negative"
                : "/SFX/Shop/Price Fluctuation/Positive";

            SoundAccess.GetInstance().PlayOneShot2D(soundName, true);
        }

        IEnumerator ProcessNotificationQueue()
        {
            _isDisplayingNotifications = true;

            while (_notificationQueue.Count > 0)
            {
                var showNotification = _notificationQueue.Dequeue();
                showNotification();
                // Five seconds separate the start of one notification from the next, and items
                // queued during the wait are still shown.
                yield return new WaitForSeconds(5f);
            }

            // Clearing the flag lets the next enqueue start a new coroutine.
            _isDisplayingNotifications = false;
        }
    }

    /// <summary>
    /// Immutable payload for a price reset. OldValue is read as the multiplier that applied before
    /// the reset and is multiplied by the article's base price.
    /// </summary>
    public class PricesResetSignal
    {
        public string ArticleId { get; }
        public bool IsMarketPrice { get; }
        public float OldValue { get; }

        public PricesResetSignal(string articleId, bool isMarketPrice, float oldValue)
        {
            ArticleId = articleId;
            IsMarketPrice = isMarketPrice;
            OldValue = oldValue;
        }
    }
}
