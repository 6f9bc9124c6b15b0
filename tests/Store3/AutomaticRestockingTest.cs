/*
 * Walks one article through automatic restocking. A locked article shows the sales still needed,
 * while apples already have it on. One apple is shelved and the rest of its box is binned. The
 * compartment then refills on its own and the purchase price is charged.
 */
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._shelf;
using Tests.Store;
using UnityEngine;
using Xunit;

namespace Tests.Store3
{
    /// <summary>Automatic restocking, switched on in the shop application: the shelf refills itself and pays for it.</summary>
    public class AutomaticRestockingTest : StoreTest
    {
        [Fact]
        public void ASwitchedOnArticleRefillsItsCompartmentAtThePurchasePrice()
        {
            EnterStore();
            Type("look Desk Marker", "press InteractWithComputerPrimary", "wait 1", "click Shop App", "click Cereal", "press List");
            // Cereal stays locked until 12 more of it are sold.
            Assert.Contains("Sell <b>12</b> more of this article to unlock automatic restocking.", Shown());
            Assert.Contains("Automatic restocking: off", Shown());
            Type("click Apple", "press List");
            Assert.Contains("Automatic restocking: on", Shown());
            // A single Use puts one apple on the shelf, and the box is then disposed of, so only
            // restocking can add more.
            Type("click Buy", "wait 2", "press WorkExit", "wait 1", "look Box Spawn Marker", "press InteractWithComputerPrimary",
                "press Interact", "look Shelf Compartment(Clone)", "press Use", "look Trash Bin(Clone)", "press DisposeArticleBox", "wait 1");
            var compartment = Object.FindObjectOfType<ShelfCompartmentInStore>();
            Assert.Equal(1, compartment.ArticleInStoreList.Count);
            int cents = Money.Instance.Cents;

            Type("wait 17");

            // Within 17 seconds the compartment gains a second apple.
            Assert.Equal(2, compartment.ArticleInStoreList.Count);
            // That apple costs 25 cents, the purchase price taken from the money.
            Assert.Equal(cents - 25, Money.Instance.Cents);
        }
    }
}
