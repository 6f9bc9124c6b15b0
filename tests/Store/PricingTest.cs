using Xunit;

namespace Tests.Store
{
    public class PricingTest : StoreTest
    {
        [Fact]
        public void ThePriceTypedAtTheShelfShowsOnItsLabel()
        {
            EnterStore();
            BuyABoxOfApples();
            StockApples(1);
            // Newly stocked articles have no price yet, shown as a dash.
            Assert.Contains("Price Label Price: -", Shown());

            Type("look Price Label", "press InteractWithComputerPrimary", "wait 1");
            // The price dialog shows the purchase price, 0.25 $ an apple.
            Assert.Contains("purchasePriceText: 0.25 $", Shown());
            Type("type Price Input Field 0.49", "click Confirm Price", "wait 1");

            Assert.Contains("Price Label Price: 0.49 $", Shown());
        }
    }
}
