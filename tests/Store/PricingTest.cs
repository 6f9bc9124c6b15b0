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
            Assert.Contains("Price Label Price: -", Shown());

            Type("look Price Label", "press InteractWithComputerPrimary", "wait 1");
            Assert.Contains("purchasePriceText: 0.25 $", Shown());
            Type("type Price Input Field 0.49", "click Confirm Price", "wait 1");

            Assert.Contains("Price Label Price: 0.49 $", Shown());
        }

        /// <summary>
        /// The label of a compartment emptied again offers its removal, not the plain interaction, also when looked at
        /// straight from another target; the removal key takes it off.
        /// </summary>
        [Fact]
        public void TheLabelOfAnEmptiedCompartmentOffersOnlyItsRemovalAndComesOff()
        {
            EnterStore();
            BuyABoxOfApples();
            Type("look Box Spawn Marker", "press InteractWithComputerPrimary", "press Interact", "look Shelf Compartment(Clone)",
                "press Use", "press Special", "press Throw", "wait 1", "look Entry Sign Marker", "look Price Label");
            Assert.Contains("label: Remove price label", Shown());
            Assert.DoesNotContain("label: Interact", Shown());

            Type("press LookAtComputer", "wait 1");
            Assert.DoesNotContain("Price Label Article", Shown());
        }
    }
}
