/*
 * Checks buying through the desk computer's Shop app. Two apple boxes cost their sum, which is
 * taken from the money, and both are delivered near the box spawn marker filled with apples. An
 * order above the money is refused, and no box comes.
 */
using System.Linq;
using _scripts._by_scene._store._delivery._article_box;
using JaldaLor.ShopSimulatorModding.Environment;
using UnityEngine;
using Xunit;

namespace Tests.Store
{
    public class ShopTest : StoreTest
    {
        private void OpenShop() =>
            Type("look Desk Marker", "press InteractWithComputerPrimary", "wait 1", "click Shop App");

        private static ArticleBoxInStore[] Boxes() => Object.FindObjectsOfType<ArticleBoxInStore>();

        [Fact]
        public void BuyingTwoBoxesPaysTheirPriceAndDeliversThem()
        {
            EnterStore();
            OpenShop();

            Type("click Apple", "click Increase Amount");
            // One apple box costs 4.00 $, so one Increase Amount, making two boxes, gives 8.00 $.
            Assert.Contains("Sum: 8.00 $", Shown());
            Type("click Buy");
            // The boxes come one after the other.
            for (int i = 0; i < 20 && Boxes().Length < 2; i++) Type("wait 1");

            // The start money of 50.00 $ less the 8.00 $ sum.
            Assert.Contains("Money Text: 42.00 $", Shown());
            Vector3 delivery = Object.FindObjectOfType<BoxSpawnMarker>().transform.position;
            Assert.Equal(2, Boxes().Length);
            // Each box must lie within one unit of the spawn marker.
            Assert.All(Boxes(), b => Assert.True(Vector3.Distance(delivery, b.transform.position) < 1f));
            // Each box holds the 16 apples that its price (16 at 0.25 $) is for.
            WaitFor(() => Boxes().All(b => b.ArticleInStoreList.Count == 16));
            Assert.All(Boxes(), b => Assert.Equal(16, b.ArticleInStoreList.Count));
        }

        [Fact]
        public void BuyingForMoreThanTheMoneyIsRefused()
        {
            EnterStore();
            OpenShop();

            Type("click Cereal", "click Increase Amount", "click Increase Amount");
            // Two clicks make three boxes of cereal at 21.60 $ each, 64.80 $ in all, which is more
            // than the 50.00 $ at hand.
            Assert.Contains("Sum: 64.80 $", Shown());
            Type("click Buy", "wait 3");

            // The money stays at the start amount, and three seconds' wait brings no box.
            Assert.Contains("Money Text: 50.00 $", Shown());
            Assert.Empty(Boxes());
        }
    }
}
