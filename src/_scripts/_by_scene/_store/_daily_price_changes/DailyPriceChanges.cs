/*
 * Keeps per-article price multipliers for market prices and purchase prices in two networked
 * dictionaries, each change lasting a fixed number of daily calculations. On the state-authority
 * peer, saved data is loaded at init and, once a character is selected and two more seconds pass,
 * written back into the networked dictionaries. Each Calculate call counts down durations, moves
 * expired entries into ResetPrices, then adds at most one new change. The change callbacks notify
 * and signal on every peer and save on the authority. The price getters multiply base prices by a
 * multiplier when one is stored and truncate to int.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _scripts._by_scene._store._character_selection;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._price_fluctuation;
using _scripts._save_system;
using Fusion;
using Produktivkeller.SimpleLogging;
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.License;
using JaldaLor.ShopSimulatorModding.Shop;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace _scripts._by_scene._store._daily_price_changes
{
    /// <summary>
    /// Instance is set on every peer at store init, but only the state-authority peer loads,
    /// calculates and saves.
    /// </summary>
    public class DailyPriceChanges : NetworkBehaviourInStore
    {
        /// <summary>
        /// Counted in Calculate calls: a change stored with 3 drops to 2, then 1, then 0 on the
        /// third following Calculate, which removes it.
        /// </summary>
        private const          int                      PRICE_CHANGE_DURATION       = 3;
        /// <summary>
        /// Used only when both kinds may take a change; the draw then picks purchase about half the
        /// time and market otherwise.
        /// </summary>
        private const          float                    PURCHASE_PRICE_PROBABILITY  = 0.5f;
        [Inject]
        private                SignalBus                _signalBus;
        [Inject]               Persistence  _persistence;
        [Inject] private       CharacterSelection _characterSelection;
        [SerializeField]
        private                PriceChangeNotifications priceChangeNotifications;
        /// <summary>
        /// Keys are article ids and values are multipliers. Although the capacity is 17, the code
        /// stops adding new keys once a dictionary holds 8 entries.
        /// </summary>
        [Networked, Capacity(17), OnChangedRender(nameof(OnMarketPricesChanged))] [SerializeField]
        public NetworkDictionary<NetworkString<_128>, float> MarketPricePerArticleId { get; }
        [Networked, Capacity(17), OnChangedRender(nameof(OnPurchasePricesChanged))] [SerializeField]
        public NetworkDictionary<NetworkString<_128>, float> PurchasePricePerArticleId { get; }
        /// <summary>
        /// Maps an article id to true for a market reset or false for a purchase reset. Calculate
        /// clears it first, so it holds only the resets since the last Calculate began.
        /// </summary>
        [Networked, Capacity(3)]
        private NetworkDictionary<NetworkString<_128>, bool>  ResetPrices { get; }
        
        /// <summary>
        /// These counts are saved with the data and let the change callbacks tell a growing
        /// dictionary from a shrinking one.
        /// </summary>
        private int previousMarketPriceCount = 0;
        private int  previousPurchasePriceCount = 0;
        
        private DailyPriceChangeData _priceChangeData;
        
        public static DailyPriceChanges Instance { get; private set; }

        /// <summary>
        /// Refreshed by Calculate and TestSequence. While it is empty, CanAddPriceChange returns
        /// false because 0 + 1 &lt;= 0 / 2 fails.
        /// </summary>
        private List<Article> _availableArticles = new();
        /// <summary>
        /// These mirror the networked dictionaries, keyed by the same article id strings. They are
        /// not networked, so only the authority's copies are current.
        /// </summary>
        private Dictionary<string, int> _marketPriceDurations    = new();
        private Dictionary<string, int> _purchasePriceDurations  = new();


        protected override void OnInitializeInStore()
        {
            Instance = this;
            if (!HasStateAuthority) return;
            LoadPriceChangeData();
        }
        
        private void LoadPriceChangeData()
        {
            // If nothing was saved, the durations stay empty and the networked dictionaries are
            // not refilled.
            _priceChangeData = _persistence.GetDailyPriceChangeData();
            if (_priceChangeData == null)
            {
                SLog.Warn("Price Change Data could not be loaded! _priceChangeData is null.");
                return;
            }
            _marketPriceDurations = _priceChangeData.MarketPriceDurations;
            _purchasePriceDurations = _priceChangeData.PurchasePriceDurations;
            previousMarketPriceCount = _priceChangeData.previousMarketPriceCount;
            previousPurchasePriceCount = _priceChangeData.previousPurchasePriceCount;
            StartCoroutine(WaitForCharacterSelectionThenUpdatePriceChanges());
        }
        
        IEnumerator WaitForCharacterSelectionThenUpdatePriceChanges()
        {
            // Waits for a character to be selected and then two more seconds before the networked
            // dictionaries are written.
            yield return new WaitUntil(() => _characterSelection.CharacterWasSelected());
            yield return new WaitForSeconds(2f);

            // Load MarketPricePerArticleId and PurchasePricePerArticleId back into netwrok-variables as they are not recognized otherwise...
            foreach (var kvp in _priceChangeData.MarketPricePerArticleId)
            {
                // Applies the same 8-entry limit as ApplyPriceChange: once 8 keys exist, new saved
                // keys are skipped, but existing keys are still overwritten.
                if (MarketPricePerArticleId.Count >= 8 && !MarketPricePerArticleId.ContainsKey(kvp.Key))
                {
                    continue;
                }

                MarketPricePerArticleId.Set(kvp.Key, kvp.Value);
            }
            foreach (var kvp in _priceChangeData.PurchasePricePerArticleId)
            {
                if (PurchasePricePerArticleId.Count >= 8 && !PurchasePricePerArticleId.ContainsKey(kvp.Key))
                {
                    continue;
                }
                PurchasePricePerArticleId.Set(kvp.Key, kvp.Value);
            }
            // This loop has no size check, unlike the two loops above it.
            foreach (var kvp in _priceChangeData.ResetPrices)
            {
                ResetPrices.Set(kvp.Key, kvp.Value);
            }
        }
        
        /// <summary>
        /// Creates the save object on first use, then copies the durations, counts and a snapshot
        /// of all three networked dictionaries with their keys turned into plain strings.
        /// </summary>
        private void SavePriceChangeData()
        {
            _priceChangeData ??= new DailyPriceChangeData();
            _priceChangeData.MarketPriceDurations = _marketPriceDurations;
            _priceChangeData.PurchasePriceDurations = _purchasePriceDurations;
            _priceChangeData.previousMarketPriceCount = previousMarketPriceCount;
            _priceChangeData.previousPurchasePriceCount = previousPurchasePriceCount;
            
            _priceChangeData.MarketPricePerArticleId = MarketPricePerArticleId.ToDictionary(kvp => kvp.Key.ToString(), kvp => kvp.Value);
            _priceChangeData.PurchasePricePerArticleId = PurchasePricePerArticleId.ToDictionary(kvp => kvp.Key.ToString(), kvp => kvp.Value);
            _priceChangeData.ResetPrices = ResetPrices.ToDictionary(kvp => kvp.Key.ToString(), kvp => kvp.Value);
            _persistence.SetDailyPriceChangeData(_priceChangeData);
        }
        
        /// <summary>
        /// Runs on each peer when the market dictionary changes. A count that did not drop
        /// (previous 2, now 3) queues notifications and fires the signal. A drop (previous 2, now
        /// 1) comes from a removal, so it only updates the count.
        /// </summary>
        private void OnMarketPricesChanged()
        {
            if (MarketPricePerArticleId.Count >= previousMarketPriceCount )
            {
                priceChangeNotifications.EnqueueNotifications(MarketPricePerArticleId, true);
                _signalBus.Fire(new MarketPricesChangedSignal());
            }

            previousMarketPriceCount = MarketPricePerArticleId.Count;
            if (!HasStateAuthority) return;
            SavePriceChangeData();
        }
        
        /// <summary>
        /// Works like the market callback, but for purchase multipliers, and passes false to the
        /// notifications.
        /// </summary>
        private void OnPurchasePricesChanged()
        {
            if (PurchasePricePerArticleId.Count >= previousPurchasePriceCount)
            {
                priceChangeNotifications.EnqueueNotifications(PurchasePricePerArticleId, false);
                _signalBus.Fire(new PurchasePricesChangedSignal());
            }

            previousPurchasePriceCount = PurchasePricePerArticleId.Count;
            if (!HasStateAuthority) return;
            SavePriceChangeData();
        }

        /// <summary>
        /// One daily step, run only on the authority. ResetPrices is cleared before UpdateDurations
        /// refills it with the entries that expired this step. CanAddPriceChange and
        /// GetAvailableArticlesForPriceChange then read those fresh resets.
        /// </summary>
        public void Calculate()
        {
            if (!HasStateAuthority) return;

            LogPriceChangeState();
            ResetPrices.Clear();

            UpdateDurations(MarketPricePerArticleId, _marketPriceDurations, true);
            UpdateDurations(PurchasePricePerArticleId, _purchasePriceDurations, false);

            // The available-article list must be refreshed before CanAddPriceChange, because the
            // cap is derived from its count.
            _availableArticles = GetAvailableArticles();

            var canChangePurchase = CanAddPriceChange(PurchasePricePerArticleId);
            var canChangeMarket = CanAddPriceChange(MarketPricePerArticleId);

            if (canChangePurchase)
            {
                // With both kinds allowed, a random draw picks one. With only one kind allowed,
                // that kind is used, and with neither, nothing is added. At most one new change is
                // made per call.
                if (ShouldAddPurchasePriceChange() || !canChangeMarket)
                {
                    GeneratePriceChange(PurchasePricePerArticleId, _purchasePriceDurations, false);
                }
                else if (canChangeMarket)
                {
                    GeneratePriceChange(MarketPricePerArticleId, _marketPriceDurations, true);
                }
            }
            else if (canChangeMarket)
            {
                GeneratePriceChange(MarketPricePerArticleId, _marketPriceDurations, true);
            }
            
            SavePriceChangeData();
            LogPriceChangeState();
        }

        /// <summary>
        /// Keeps articles that are available at start or unlocked by a license, or every article
        /// when DebugCommands.unlockAllInShop is set.
        /// </summary>
        private List<Article> GetAvailableArticles()
        {
            var availableArticles = contentProvider.GetAllArticles();
            var allLicenses = contentProvider.GetAllLicenses();
            return availableArticles
                .Where(article => article.IsAvailableAtStart()
                    || _persistence.IsShopItemUnlockedByLicense(allLicenses, article) || DebugCommands.unlockAllInShop).ToList();
        }

        private bool ShouldAddPurchasePriceChange()
        {
            return Random.Range(0f, 1f) < PURCHASE_PRICE_PROBABILITY;
        }

        /// <summary>
        /// The cap is half the available articles, using integer division. With 9 articles, 9 / 2 =
        /// 4, so a fifth entry is refused. With 1 article the cap is 0, so no entry is allowed.
        /// </summary>
        private bool CanAddPriceChange(NetworkDictionary<NetworkString<_128>, float> priceDict)
        {
            int totalArticles = _availableArticles.Count;
            return priceDict.Count + 1 <= totalArticles / 2 && !AnyKeyWasResetToday(priceDict);
        }

        /// <summary>
        /// Returns true when any article still in priceDict has an entry in ResetPrices.
        /// ResetPrices is keyed only by article id, so a purchase reset of article A blocks market
        /// changes while A still has a market multiplier.
        /// </summary>
        private bool AnyKeyWasResetToday(NetworkDictionary<NetworkString<_128>, float> priceDict)
        {
            foreach (var kvp in priceDict)
            {
                if (ResetPrices.ContainsKey(kvp.Key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Expiring keys are collected first and removed after the loop, so priceDict is not
        /// changed while it is being enumerated.
        /// </summary>
        private void UpdateDurations(NetworkDictionary<NetworkString<_128>, float> priceDict, Dictionary<string, int> durations, bool isMarketPrice)
        {
            var keysToUpdate = GetKeysToUpdate(priceDict, durations);

            foreach (var key in keysToUpdate)
            {
                var articleId = key.ToString();
                durations.Remove(articleId);
                // The multiplier is read before removal, so PricesResetSignal carries the value
                // that just expired.
                var price = priceDict[key];
                priceDict.Remove(key);
                ResetPrices.Set(key, isMarketPrice);
                _signalBus.Fire(new PricesResetSignal(articleId, isMarketPrice, price));
                SLog.Debug(
                    $"Updated durations. Price reset for article: [{key}] IsMarketPrice: [{isMarketPrice}]");
            }
        }

        /// <summary>
        /// This method also decrements every entry's duration as it goes. Each key in priceDict
        /// needs a matching entry in durations, or the indexer throws KeyNotFoundException.
        /// </summary>
        private List<NetworkString<_128>> GetKeysToUpdate(NetworkDictionary<NetworkString<_128>, float> priceDict, Dictionary<string, int> durations)
        {
            var keysToRemove = new List<NetworkString<_128>>();
            
            foreach (var kvp in priceDict)
            {
                var key = kvp.Key;
                var articleId = key.ToString();
                durations[articleId]--;

                if (durations[articleId] <= 0)
                {
                    keysToRemove.Add(key);
                }
            }

            return keysToRemove;
        }

        /// <summary>
        /// Chooses one article with no active multiplier, no duration and no reset this step, and
        /// gives it a new multiplier. It only logs when no article qualifies.
        /// </summary>
        private void GeneratePriceChange(NetworkDictionary<NetworkString<_128>, float> priceDict, Dictionary<string, int> durations, bool isMarketPrice)
        {
            var availableArticles = GetAvailableArticlesForPriceChange(priceDict, durations);
            
            if (!availableArticles.Any())
            {
                SLog.Debug($"No available articles for price changes. IsMarketPrice: [{isMarketPrice}]");
                SLog.Debug($"Total articles: {_availableArticles.Count}, Current price changes: {priceDict.Count}");
                return;
            }

            var article = GetRandomArticle(availableArticles);
            ApplyPriceChange(priceDict, durations, article, isMarketPrice);
        }
        
        private List<Article> GetAvailableArticlesForPriceChange(NetworkDictionary<NetworkString<_128>, float> priceDict, Dictionary<string, int> durations)
        {
            var availableArticles = new List<Article>();
            foreach (var article in _availableArticles)
            {
                var articleId = article.GetId();
                if (!priceDict.ContainsKey(articleId) && !durations.ContainsKey(articleId) && !ResetPrices.ContainsKey(articleId))
                {
                    availableArticles.Add(article);
                }
            }
            SLog.Debug($"Available articles for price change: {availableArticles.Count} out of {_availableArticles.Count}");
            return availableArticles;
        }

        private Article GetRandomArticle(List<Article> availableArticles)
        {
            // The int overload of Random.Range excludes its maximum, so the index runs from 0 to
            // Count - 1. The caller has already made sure the list is not empty.
            return availableArticles[Random.Range(0, availableArticles.Count)];
        }
        
        /// <summary>
        /// The multiplier is drawn before the capacity check. When 8 entries already exist and the
        /// article is new, the change is dropped and no duration is stored.
        /// </summary>
        private void ApplyPriceChange(NetworkDictionary<NetworkString<_128>, float> priceDict, Dictionary<string, int> durations, Article article, bool isMarketPrice)
        {
            var articleId = article.GetId();
            float priceMultiplier;
            var duration = PRICE_CHANGE_DURATION;

            if (isMarketPrice)
            {
                priceMultiplier = GetIncreasedMarketPriceMultiplier();
            }
            else
            {
                priceMultiplier = GetDecreasedPurchasePriceMultiplier();
            }

            if (priceDict.Count >= 8 && !priceDict.ContainsKey(articleId))
            {
                return;
            }
            priceDict.Set(articleId, priceMultiplier);
            durations[articleId] = duration;
            SLog.Debug(
                $"Generated price change. Article: [{articleId}] PriceMultiplier: [{priceMultiplier}] Duration: [{duration}] IsMarketPrice: [{isMarketPrice}]");
        }

        /// <summary>
        /// The float overload of Random.Range includes both ends, so market prices rise by 15% to
        /// 50%.
        /// </summary>
        private float GetIncreasedMarketPriceMultiplier()
        {
            return Random.Range(1.15f, 1.5f);
        }

        /// <summary>
        /// Purchase prices are cut to between 50% and 85% of the base.
        /// </summary>
        private float GetDecreasedPurchasePriceMultiplier()
        {
            return Random.Range(0.5f, 0.85f);
        }
        
        /// <summary>
        /// The cast truncates toward zero. With a multiplier of 0.55 and a base price of 25, the
        /// result is 13.75, returned as 13. A null article yields 0.
        /// </summary>
        public int GetPurchasePrice(Article article)
        {
            if (article == null)
            {
                return 0;
            }

            if (!PurchasePricePerArticleId.ContainsKey(article.GetId()))
            {
                return article.GetPrice();
            }

            return (int)(PurchasePricePerArticleId.Get(article.GetId()) * article.GetPrice());
        }
        
        public int GetPricePerUnit(IShopItem shopItem)
        {
            if (shopItem == null)
            {
                return 0;
            }
            if (!PurchasePricePerArticleId.ContainsKey(shopItem.GetId()))
            {
                return shopItem.GetPricePerUnit();
            }
            return (int)(PurchasePricePerArticleId.Get(shopItem.GetId()) * shopItem.GetPricePerUnit());
        }
        
        /// <summary>
        /// The multiplier is applied to the whole box and truncated once. With 0.5, a unit price of
        /// 3 and 10 per box, the result is 15. With no multiplier, it returns the plain unit price
        /// times the box amount.
        /// </summary>
        public int GetPricePerBox(IShopItem shopItem)
        {
            if (shopItem == null)
            {
                return 0;
            }

            if (!PurchasePricePerArticleId.ContainsKey(shopItem.GetId()))
            {
                return shopItem.GetPricePerUnit() * shopItem.GetAmountInBox();
            }
            
            return (int)(PurchasePricePerArticleId.Get(shopItem.GetId()) * shopItem.GetPricePerUnit() * shopItem.GetAmountInBox());
        }
        
        /// <summary>
        /// A multiplier of 1.2 on a market price of 50 gives 60. Articles without an entry keep
        /// their own market price.
        /// </summary>
        public int GetMarketPrice(Article article)
        {
            if (article == null)
            {
                return 0;
            }

            if (!MarketPricePerArticleId.ContainsKey(article.GetId()))
            {
                return article.GetMarketPrice();
            }

            return (int)(MarketPricePerArticleId.Get(article.GetId()) * article.GetMarketPrice());
        }
        
        /// <summary>
        /// The value true in ResetPrices marks a market reset, so this returns the ids of market
        /// prices reset since the last Calculate began.
        /// </summary>
        public HashSet<string> GetResetMarketPrices()
        {
            return new HashSet<string>(
                ResetPrices.Where(kvp => kvp.Value).Select(kvp => kvp.Key.ToString())
            );
        }

        /// <summary>
        /// The value false in ResetPrices marks a purchase reset.
        /// </summary>
        public HashSet<string> GetResetPurchasePrices()
        {
            return new HashSet<string>(
                 ResetPrices.Where(kvp => !kvp.Value).Select(kvp => kvp.Key.ToString())
            );
        }

        /// <summary>
        /// Picks an entry by its position in enumeration order and resets it outside the daily
        /// duration countdown. It does nothing on non-authority peers or when the dictionary is
        /// empty.
        /// </summary>
        private void ResetRandomPrice(bool isMarketPrice)
        {
            if (!HasStateAuthority) return;

            var priceDict = isMarketPrice ? MarketPricePerArticleId : PurchasePricePerArticleId;
            var durations = isMarketPrice ? _marketPriceDurations : _purchasePriceDurations;

            if (priceDict.Count == 0)
            {
                return;
            }

            var randomIndex = Random.Range(0, priceDict.Count);
            var selectedKey = default(NetworkString<_128>);

            int index = 0;
            foreach (var kvp in priceDict)
            {
                if (index == randomIndex)
                {
                    selectedKey = kvp.Key;
                    break;
                }
                index++;
            }

            // A default key means the loop picked nothing.
            if (selectedKey.Equals(default(NetworkString<_128>)))
            {
                UnityEngine.Debug.LogError($"Failed to select a random key for price reset.");
                return;
            }

            ResetPrice(selectedKey, priceDict, durations, isMarketPrice);
        }

        /// <summary>
        /// Performs the same removal as UpdateDurations, but also saves at once, before firing the
        /// signal.
        /// </summary>
        private void ResetPrice(NetworkString<_128> key, NetworkDictionary<NetworkString<_128>, float> priceDict, Dictionary<string, int> durations, bool isMarketPrice)
        {
            var articleId = key.ToString();
            durations.Remove(articleId);
            var price = priceDict[key];
            priceDict.Remove(key);
            ResetPrices.Set(key, isMarketPrice);
            SLog.Debug($"Price reset for article: [{key}] IsMarketPrice: [{isMarketPrice}]");
            
            SavePriceChangeData();
            _signalBus.Fire(new PricesResetSignal(articleId, isMarketPrice, price));
        }

        /// <summary>
        /// Runs a timed demonstration only on the authority: a market change, a purchase change,
        /// then one reset of each kind.
        /// </summary>
        public void StartTestSequence()
        {
            if (!HasStateAuthority) return;
            StartCoroutine(TestSequence());
        }

        private IEnumerator TestSequence()
        {
            // Refreshes the article list itself, since Calculate may not have run yet.
            _availableArticles = GetAvailableArticles();
            LogPriceChangeState();

            GeneratePriceChange(MarketPricePerArticleId, _marketPriceDurations, true);
            UnityEngine.Debug.Log("Generated market price change");

            yield return new WaitForSeconds(5);

            GeneratePriceChange(PurchasePricePerArticleId, _purchasePriceDurations, false);
            UnityEngine.Debug.Log("Generated purchase price change");
            
            yield return new WaitForSeconds(5);
            
            ResetRandomPrice(true);
            UnityEngine.Debug.Log("Reset a random market price");

            yield return new WaitForSeconds(15);
            
            ResetRandomPrice(false);
            UnityEngine.Debug.Log("Reset a random purchase price");

            UnityEngine.Debug.Log("Test sequence completed.");
            // Saves once more after the final reset. ResetRandomPrice already saved each reset
            // through ResetPrice.
            SavePriceChangeData();
        }
        
        /// <summary>
        /// Logs entry counts only, so the networked dictionaries can be compared with the local
        /// duration dictionaries.
        /// </summary>
        private void LogPriceChangeState()
        {
            SLog.Debug("Current price change state:");
            SLog.Debug($"Total available articles: {_availableArticles.Count}");
            SLog.Debug($"Market price changes: {MarketPricePerArticleId.Count}");
            SLog.Debug($"Purchase price changes: {PurchasePricePerArticleId.Count}");
            SLog.Debug($"Reset prices: {ResetPrices.Count}");
            SLog.Debug($"Market price durations: {_marketPriceDurations.Count}");
            SLog.Debug($"Purchase price durations: {_purchasePriceDurations.Count}");
        }
    }
}
