/*
 * Buys one box of apples and brings it into the store. Throwing it into the trash bin removes the
 * box and every article in it, and the money rises by a small amount between 5 and 19 cents.
 */
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._delivery._article_box;
using _scripts._by_scene._store._money;
using Tests.Store;
using UnityEngine;
using Xunit;

namespace Tests.Store3
{
    /// <summary>The trash bin: an article box thrown in is gone with its articles (a furniture box's refund is in FurnitureTest).</summary>
    public class TrashBinTest : StoreTest
    {
        [Fact]
        public void AnArticleBoxThrownIntoTheBinIsGoneWithItsArticles()
        {
            EnterStore();
            Type("look Desk Marker", "press InteractWithComputerPrimary", "wait 1", "click Shop App",
                "click Apple", "click Buy", "wait 2", "press WorkExit", "wait 1",
                "look Box Spawn Marker", "press InteractWithComputerPrimary");
            Assert.Single(Object.FindObjectsOfType<ArticleBoxInStore>());
            // The box's articles exist as objects of their own, so their removal is checked as
            // well.
            Assert.NotEmpty(Object.FindObjectsOfType<ArticleInStore>());
            int cents = Money.Instance.Cents;

            Type("look Trash Bin(Clone)", "press DisposeArticleBox", "wait 1");

            Assert.Empty(Object.FindObjectsOfType<ArticleBoxInStore>());
            Assert.Empty(Object.FindObjectsOfType<ArticleInStore>());
            // Disposing of the box adds between 5 and 19 cents to the money.
            Assert.InRange(Money.Instance.Cents - cents, 5, 19);
        }
    }
}
