using Xunit;

namespace Tests.Store
{
    public class PricingTest : StoreTest
    {
        [Fact]
        public void ThePriceTypedAtTheShelfShowsOnItsLabel()
        {
            EnterStore();
            Type("look Desk Marker", "press InteractWithComputerPrimary", "wait 1", "click Shop App",
                "click realistic-supermarket.shop-item.apple.name", "click Buy", "wait 2", "press WorkExit", "wait 1",
                "look Box Spawn Marker", "press InteractWithComputerPrimary", "press Interact", "look Shelf Compartment(Clone)",
                "press Use", "press Throw", "wait 1");
            Assert.Contains("Price Label Price: -", Shown());

            Type("look Price Label", "press InteractWithComputerPrimary", "wait 1");
            Assert.Contains("purchasePriceText: 0.25 $", Shown());
            Type("type Price Input Field 0.49", "click Confirm Price", "wait 1");

            Assert.Contains("Price Label Price: 0.49 $", Shown());
        }
    }
}
