/*
 * Checks that the clock stands at 08:00AM while the shop is closed, runs once the sign reads Open,
 * and stops when the sign is turned back.
 */
using Xunit;

namespace Tests.Store
{
    public class EntrySignTest : StoreTest
    {
        [Fact]
        public void TurningTheSignOpensTheShopAndRunsTheTimeUntilItIsTurnedBack()
        {
            EnterStore();
            Type("wait 2");
            Assert.Contains("Time Text: 08:00AM", Shown());

            Type("look Entry Sign Marker", "press InteractWithComputerPrimary", "wait 2");
            Assert.Contains("Entry Sign Text: Open", Shown());
            Assert.DoesNotContain("Time Text: 08:00AM", Shown());

            Type("press InteractWithComputerPrimary");
            string closedAt = Shown();
            Type("wait 2");
            Assert.Contains("Entry Sign Text: Closed", Shown());
            // The whole shown text must be unchanged after two seconds, which proves the clock no
            // longer advances.
            Assert.Equal(closedAt, Shown());
        }
    }
}
