/*
 * Checks the first view of a new store: its name, Day 1, 08:00AM, the 50.00 $ start money and the
 * employee choice.
 */
using Xunit;

namespace Tests.Store
{
    public class StoreStartTest : StoreTest
    {
        [Fact]
        public void TheStoreShowsItsNameDayTimeAndMoneyAndOffersTheEmployees()
        {
            // With selectCharacter false, EnterStore returns before Confirm, so the employee
            // choice is still shown.
            EnterStore(selectCharacter: false);

            string shown = Shown();
            Assert.Contains("Shop Name: " + ShopName, shown);
            Assert.Contains("Day Text: Day 1", shown);
            Assert.Contains("Time Text: 08:00AM", shown);
            Assert.Contains("Money Text: 50.00 $", shown);
            Assert.Contains("Choose your employee", shown);
        }
    }
}
