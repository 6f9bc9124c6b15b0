using System;
using System.Linq;
using System.Threading;
using _scripts._by_scene._store._click_and_collect;
using _scripts._by_scene._store._tutorial;
using Produktivkeller.SimpleLocalization.Unity.Core;
using UnityEngine;
using Xunit;

namespace Tests.Store2
{
    public class ClickAndCollectTest : OfficeTest
    {
        /// <summary>Lets game time pass until the condition holds; the game's order and crate tasks wait on real time.</summary>
        private void WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 600 && !condition(); i++)
            {
                Thread.Sleep(30);
                Type("wait 1");
            }

            Assert.True(condition());
        }

        [Fact]
        public void AnOrderIsAcceptedPackedFromTheShelfAndDeliveredToTheTable()
        {
            EnterSavedStore(saved =>
            {
                saved.SetDay(3);
                saved.SetMinutesSinceMidnight(8 * 60 + 59);
                saved.SetMoneyInCents(200000);
                TutorialTracker.MarkAsSeen(TutorialId.ClickAndCollect);
            });
            // The hours' draws made repeatable: with this seed an order of one article comes in the morning.
            UnityEngine.Random.InitState(3);
            OpenShop();
            WaitUntil(() => ClickAndCollectOrders.Instance.GetCurrentOrders().Count > 0);
            ClickAndCollectOrder order = ClickAndCollectOrders.Instance.GetCurrentOrders()[0];
            var packed = order.ClickAndCollectArticles[0];
            Assert.Contains("notification: New click & collect order", Shown());

            // A box of the order's first article goes onto the shelf.
            SitAtDesk();
            Type("click Shop App", "click " + LocalizationService.Instance.ResolveLocalizationKey($"realistic-supermarket.shop-item.{packed.ArticleId}.name"), "click Buy", "wait 2");
            StandUp();
            Type("look Box Spawn Marker", "press InteractWithComputerPrimary", "press Interact", "look Shelf Compartment(Clone)",
                "press Use", "press Use", "press Use", "press Throw", "wait 1");

            SitAtDesk();
            Type("click Click and Collect App", "click " + order.Hash);
            Assert.Contains("Order Description: Not accepted yet", Shown());
            Type("click Accept Order");
            WaitUntil(() => UnityEngine.Object.FindObjectsOfType<ClickAndCollectBoxInStore>().Length > 0);
            StandUp();
            Type("look Box Spawn Marker", "press InteractWithComputerPrimary", "look Shelf Compartment(Clone)");
            for (int i = 0; i < packed.Amount; i++) Type("press ClickAndCollectBox_TakeFromShelf");

            // As the code pays: the order's sum, half again for an exact match, missing articles charged at 1.5 times.
            int sum = (int)order.ClickAndCollectArticles.Sum(a => a.Amount * a.PricePerArticle * 1.5f);
            int missing = order.ClickAndCollectArticles.Skip(1).Sum(a => a.Amount * a.PricePerArticle);
            bool exact = order.ClickAndCollectArticles.Count == 1;
            int money = MoneyShown();
            Type("look Click and Collect Table(Clone)", "press CarryBox_Deliver", "wait 2");
            Assert.Equal(money + (exact ? (int)(sum * 1.5f) : Math.Max(0, sum - (int)(missing * 1.5f))), MoneyShown());
            Assert.Contains("Order " + order.Hash + (exact ? " was complete" : " was not right"), Shown());
            Assert.DoesNotContain(order, ClickAndCollectOrders.Instance.GetCurrentOrders());
        }
    }
}
