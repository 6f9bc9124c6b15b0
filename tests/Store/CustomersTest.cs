/*
 * Checks customer behaviour in a stocked store. Customers appear only after the entry sign is
 * turned, take apples priced near the market price, show sadness about an article the shelf lacks,
 * and leave overpriced apples on the shelf. Both tests run the StoreTest steps in order: enter,
 * buy, stock, price, open. They then poll the shown text through WaitUntilShown, which types
 * half-second waits between checks.
 */
using System;
using _scripts._by_scene._store._customer;
using Xunit;

namespace Tests.Store
{
    public class CustomersTest : StoreTest
    {
        /// <summary>
        /// Counts the customers the spawner reports inside. It is used to prove none enter while
        /// closed and that the count stays within the limit.
        /// </summary>
        private static int CustomersInStore() => CustomerSpawner.Instance.GetCustomersInStore().Count;

        /// <summary>Waits (up to that many seconds) until what is shown satisfies the condition; returns whether it did.</summary>
        private bool WaitUntilShown(Func<string, bool> condition, int seconds = 90)
        {
            // Each pass waits half a second, so the loop runs seconds * 2 times; the default 90
            // gives 180 checks.
            for (int i = 0; i < seconds * 2; i++)
            {
                if (condition(Shown())) return true;
                Type("wait 0.5");
            }

            return false;
        }

        [Fact]
        public void CustomersComeOnlyWhileOpenTakePricedArticlesAndAreSadAboutMissingOnes()
        {
            EnterStore();
            BuyABoxOfApples();
            StockApples(3);
            SetPrice("0.45");
            // Ten seconds pass before the sign is turned, so any customer counted here would have
            // come while the shop is closed.
            Type("wait 10");
            Assert.Equal(0, CustomersInStore());

            TurnEntrySign();
            // Kept outside the lambda so a sad customer seen on one poll still counts when the
            // other conditions only hold on a later poll.
            bool sadAboutMissing = false;
            Assert.True(WaitUntilShown(s =>
            {
                // The shelf holds no cereal: a customer who wants some shows it.
                sadAboutMissing |= s.Contains("Customer Emotion: <sprite name=\"sad\">") && s.Contains("Missing Article Text");
                // Done only once a customer is inside and the label no longer reads 3x, which
                // means at least one apple was taken.
                return sadAboutMissing && CustomersInStore() > 0 && !s.Contains("Price Label Article: 3x");
            }));
            // The count must lie between one and whatever CustomerLimit.Calculate returns.
            Assert.InRange(CustomersInStore(), 1, UnityEngine.Object.FindObjectOfType<CustomerLimit>().Calculate());
        }

        [Fact]
        public void CustomersLeaveArticlesThatCostFarMoreThanTheMarketPrice()
        {
            EnterStore();
            BuyABoxOfApples();
            StockApples(3);
            SetPrice("5.00");
            TurnEntrySign();

            Assert.True(WaitUntilShown(s => s.Contains("Customer Emotion: <sprite name=\"too-expensive\">")));
            // The label still reading 3x shows that no apple was taken at 5.00 $.
            Assert.Contains("Price Label Article: 3x", Shown());
        }
    }
}
