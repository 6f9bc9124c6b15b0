/*
 * Keeps the server's list of open click-and-collect orders and creates new ones at random. Each
 * hour while the shop is open, the server rolls a probability that depends on the day and on
 * player count. On success it creates one to three orders after random delays, each with one to
 * six distinct articles drawn from those sellable at a reasonable price. New orders notify every
 * player by RPC. Creating, finishing or clearing orders fires ClickAndCollectOrdersChangedSignal.
 * Instance is set on every peer, but subscriptions and balancing are set up only on the server.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._click_and_collect_application;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._by_scene._store._entry_sign;
using _scripts._by_scene._store._pricing;
using _scripts._by_scene._store._time;
using _scripts._by_scene._store._worker;
using _scripts._save_system;
using Fusion;
using ModestTree;
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.Click_and_Collect;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;
using Time = _scripts._by_scene._store._time.Time;

namespace _scripts._by_scene._store._click_and_collect
{
    public class ClickAndCollectOrders : MonoBehaviourInStore
    {
        [SerializeField] private ClickAndCollectBalancing clickAndCollectBalancingFallback;
        
        [Inject] private SignalBus _signalBus;
        [Inject] private FusionCore _fusionCore;
        [Inject] private ContentProvider _contentProvider;
        [Inject] private Persistence _persistence;
        [Inject] private PlayerManager _playerManager;

        private ClickAndCollectBalancing _clickAndCollectBalancing;

        private List<ClickAndCollectOrder> _clickAndCollectOrders;

        /// <summary>
        /// Assigned on each peer during store initialization; the last instance to initialize wins.
        /// </summary>
        public static ClickAndCollectOrders Instance { get; private set; }

        protected override void OnInitializeInStore()
        {
            Instance = this;
            
            if (!_fusionCore.IsServer) return;
            _signalBus.Subscribe<HourChangedSignal>(OnHourChangedSignal);
            _signalBus.Subscribe<DayChangedSignal>(OnDayChangedSignal);
            
            _clickAndCollectBalancing = contentProvider.GetClickAndCollectBalancing()
                ? contentProvider.GetClickAndCollectBalancing()
                : clickAndCollectBalancingFallback;
        }
        
        private void OnDayChangedSignal()
        {
            if (!_fusionCore.IsServer) return;
            
            // The list is still null if no order has been created yet.
            _clickAndCollectOrders?.Clear();
            
            _signalBus.Fire(new ClickAndCollectOrdersChangedSignal());
        }

        private async void OnHourChangedSignal()
        {
            if (!_fusionCore.IsServer) return;

            if (!EntrySign.Instance.IsCurrentlyOpen()) return;

            var day = Day.Instance.DayValue;

            // An exact day key in the map wins. Without one, days 0 and 1 use the first enumerated
            // value, later days the last one, and any other day leaves the chance at 0.
            var probabilityForCurrentDayCycle = 0f;
            var hourlyClickAndCollectProbability = _clickAndCollectBalancing.GetHourlyProbability(
                _fusionCore.NetworkRunner.ActivePlayers.Count());
            if (hourlyClickAndCollectProbability.ContainsKey(day))
            {
                probabilityForCurrentDayCycle = hourlyClickAndCollectProbability[day];
            }
            else if (day == 0 || day == 1)
            {
                probabilityForCurrentDayCycle = hourlyClickAndCollectProbability.Values.FirstOrDefault();
            }
            else if (day > 0)
            {
                probabilityForCurrentDayCycle = hourlyClickAndCollectProbability.Values.LastOrDefault();
            }
            
            // With at most one active player and at least one worker with a live network Object,
            // the chance doubles, for example from 0.15 to 0.3.
            if (_fusionCore.NetworkRunner.ActivePlayers.Count() <= 1)
            {
                if (WorkerInStore.All.Count(w => w && w.Object) > 0)
                {
                    probabilityForCurrentDayCycle *= 2f;
                }
            }

            if (!(Random.Range(0f, 1f) <= probabilityForCurrentDayCycle)) return;

            var amount = 1;
            var probability = Random.Range(0f, 1f);

            // One roll is compared against both thresholds, three orders first, so they act as
            // cumulative bounds. With 0.1 for three and 0.3 for two, rolls up to 0.1 give three
            // orders, up to 0.3 give two, and higher rolls give one.
            if (probability <= _clickAndCollectBalancing.GetProbabilityForThreeOrders())
            {
                amount = 3;
            } 
            else if (probability <= _clickAndCollectBalancing.GetProbabilityForTwoOrders())
            {
                amount = 2;
            }
            
            for (var i = 0; i < amount; i++)
            {
                // Integer Random.Range excludes its upper bound, so for three orders each wait is
                // 500 to 4999 ms. Orders therefore arrive one after another after this handler has
                // returned.
                await Task.Delay(Random.Range(500, 8000 - (amount * 1000)));
                CreateOrder();
            }
        }

        private void CreateOrder()
        {
            _clickAndCollectOrders ??= new List<ClickAndCollectOrder>();
            
            // Once the balancing's maximum of parallel open orders is reached, further orders are
            // dropped without notice.
            if (_clickAndCollectOrders.Count >= _clickAndCollectBalancing.GetMaximumParallelOrders()) return;
            
            var clickAndCollectOrder = TryToCreateRandomOrderForCurrentArticles();

            if (clickAndCollectOrder is null) return;
            
            _clickAndCollectOrders.Add(clickAndCollectOrder);
            
            _playerManager.GetAllPlayers().ForEach(p =>
            {
                p.GetComponent<PlayerNotificationRPC>().RPC_ShowNotification_NewClickAndCollectOrder(clickAndCollectOrder.Hash);
            });
            
            _signalBus.Fire(new ClickAndCollectOrdersChangedSignal());
      
        }

        public void Finish(string hash)
        {
            var clickAndCollectOrder = _clickAndCollectOrders.FirstOrDefault(c => c.Hash == hash);

            if (clickAndCollectOrder is null) return;
            
            _clickAndCollectOrders.Remove(clickAndCollectOrder);
            
            _signalBus.Fire(new ClickAndCollectOrdersChangedSignal());
        }

        private ClickAndCollectOrder TryToCreateRandomOrderForCurrentArticles()
        {
            var randomArticles = RandomArticles();

            if (randomArticles.IsEmpty())
            {
                return null;
            }

            // The order time is minutes since midnight, truncated to an int.
            return new ClickAndCollectOrder
            {
                Hash = RandomHash(),
                OrderTimeAsMinutesSinceMidnight = (int)Time.Instance.GetMinutesSinceMidnight(),
                ClickAndCollectArticles = randomArticles
            };
        }

        private List<ClickAndCollectArticle> RandomArticles()
        {
            var result = new List<ClickAndCollectArticle>();
            
            var probability = Random.Range(0f, 1f);
            var amountOfArticlesForOrder = 1f;

            // Same cumulative-threshold pattern, checked from six distinct articles down to two. A
            // roll above every threshold keeps one article.
            if (probability <= _clickAndCollectBalancing.GetProbabilityForSixDistinctArticles())
            {
                amountOfArticlesForOrder = 6f;
            } else if (probability <= _clickAndCollectBalancing.GetProbabilityForFiveDistinctArticles())
            {
                amountOfArticlesForOrder = 5f;
            } else if (probability <= _clickAndCollectBalancing.GetProbabilityForFourDistinctArticles())
            {
                amountOfArticlesForOrder = 4f;
            } else if (probability <= _clickAndCollectBalancing.GetProbabilityForThreeDistinctArticles())
            {
                amountOfArticlesForOrder = 3f;
            } else if (probability <= _clickAndCollectBalancing.GetProbabilityForTwoDistinctArticles())
            {
                amountOfArticlesForOrder = 2f;
            }


            if (amountOfArticlesForOrder > 6)
            {
                amountOfArticlesForOrder = 6;
            }

            var availableArticles = GetAvailableArticles();
            if (availableArticles.IsEmpty()) return result;
            
            // Capped by the candidates, so five wanted with three available gives three.
            amountOfArticlesForOrder = Mathf.Min(amountOfArticlesForOrder, availableArticles.Count);
            
            for (var i = 0; i < amountOfArticlesForOrder; i++)
            {
                // Each pick is removed from the candidates, so an order's articles are distinct.
                // The price is the current set price, and Amount is 1 or 2 because the upper bound
                // is exclusive.
                var article = availableArticles[Random.Range(0, availableArticles.Count)];
                availableArticles.Remove(article);
                
                result.Add(new ClickAndCollectArticle
                {
                    ArticleId = article.GetId(),
                    PricePerArticle = Pricing.Instance.GetPriceFor(article.GetId().ToArticleByteId()),
                    Amount = Random.Range(1, 3),
                });
            }

            return result;
        }

        /// <summary>
        /// An article needs a reasonable price. It must then either be available from the start, or
        /// be both unlocked (by license or the debug unlock-all flag) and of current customer
        /// interest.
        /// </summary>
        private List<Article> GetAvailableArticles()
        {
            var all = _contentProvider.GetAllArticles();
            var allLicenses = _contentProvider.GetAllLicenses();

            return all.Where(article =>
            {
                if (!PriceIsReasonable(article)) return false;

                if (article.IsAvailableAtStart()) return true;
                
                var isUnlocked = _persistence.IsShopItemUnlockedByLicense(allLicenses, article) || DebugCommands.unlockAllInShop;
                var isInDemand = _persistence.CustomerIsInterestedInArticle(article.GetId());
                
                return isUnlocked && isInDemand;
            }).ToList();
        }

        private static bool PriceIsReasonable(Article article)
        {
            var priceSet = Pricing.Instance.GetPriceFor(article.GetId().ToArticleByteId());

            var marketPrice = DailyPriceChanges.Instance.GetMarketPrice(article);

            // The set price may exceed the market price by at most 20%: a market price of 10
            // allows up to 12.
            return priceSet <= marketPrice * 1.2f;
        }
        
        private static string RandomHash()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            // Each of the four characters is drawn independently from 36 symbols, giving 36^4 =
            // 1,679,616 possible hashes.
            return new string(Enumerable.Repeat(chars, 4).Select(s => s[Random.Range(0, s.Length)]).ToArray());
        }

        public List<ClickAndCollectOrder> GetCurrentOrders()
        {
            // Returns the stored list itself, creating it if needed, so callers see later changes
            // and their own edits affect the stored orders.
            _clickAndCollectOrders ??= new List<ClickAndCollectOrder>();
            
            return _clickAndCollectOrders;
        }

        public void NewClickAndCollectOrderForTesting()
        {
            // Skips the server, opening-hour and probability checks of the hourly path but still
            // applies the parallel-order limit.
            CreateOrder();
        }
    }

    /// <summary>
    /// Signal without payload, fired whenever the order list changes.
    /// </summary>
    public class ClickAndCollectOrdersChangedSignal
    {
    }

    public class ClickAndCollectOrder
    {
        public string Hash;
        public List<ClickAndCollectArticle> ClickAndCollectArticles;
        public int OrderTimeAsMinutesSinceMidnight;
    }
}
