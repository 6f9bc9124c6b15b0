/*
 * Checks ending a day. At 8 PM the entry sign closes, and only a player sitting at the desk can
 * end the day. The summary shows the day's figures, and Continue Day starts the next day with
 * price news. Each test starts from a saved store edited through EnterSavedStore.
 */
using Xunit;

namespace Tests.Store2
{
    public class EndOfDayTest : OfficeTest
    {
        [Fact]
        public void AtEightTheSignClosesAndTheDayIsEndedInTheOfficeWithItsFiguresThenTheNextDayStarts()
        {
            // 19:59 leaves one minute before eight, and the 2000.00 $ pays for the storage room
            // whose XP and cost then show in the summary.
            EnterSavedStore(saved => { saved.SetMinutesSinceMidnight(19 * 60 + 59); saved.SetMoneyInCents(200000); });
            SitAtDesk();
            Type("click Construction App", "press SelectNext", "click Unlock Extension");
            StandUp();
            OpenShop();
            Type("wait 3");
            // Three seconds of open shop carry the clock past eight, when the sign closes by
            // itself.
            Assert.Contains("Time Text: 08:00PM", Shown());
            Assert.Contains("Entry Sign Text: Closed", Shown());
            Assert.Contains("End Of Day Hint Text: Players in the office: <color=#00BB00>1</color>/1", Shown());

            SitAtDesk();
            Assert.Contains("End Day Control Text: End the day", Shown());
            Type("press EndDay", "wait 2");
            Assert.Contains("dayText: Day 1", Shown());
            Assert.Contains("xpText: 100 XP", Shown());
            Assert.Contains("shopLevelText: <color=#00BB00>+ 1</color>", Shown());
            Assert.Contains("extensionCostText: <color=red>- 400.00 $</color>", Shown());
            // The profit equals the extension's cost because nothing was sold that day.
            Assert.Contains("profitText: <color=red>- 400.00 $</color>", Shown());

            Type("click Continue Day", "wait 5");
            Assert.Contains("Day Text: Day 2", Shown());
            Assert.Contains("Time Text: 08:00AM", Shown());
            Type("click News App");
            // The article named in the news varies, so only the pattern of a market or purchase
            // price going up or down is checked.
            Assert.Matches("News Text: \n?<b><size=36>(Market|Purchase) prices</size></b>\n\n.+: (market|purchase) price (up|down) by ", Shown());
        }

        [Fact]
        public void TheDayIsNotEndedOutsideTheOffice()
        {
            // Without SitAtDesk the player is not in the office, so EndDay shows only the hint and
            // no summary.
            EnterSavedStore(saved => saved.SetMinutesSinceMidnight(19 * 60 + 59));
            OpenShop();
            Type("wait 3", "press EndDay", "wait 2");
            Assert.Contains("End Of Day Hint Text", Shown());
            Assert.DoesNotContain("End Day Control Text", Shown());
            Assert.DoesNotContain("dayText:", Shown());
        }

        [Fact]
        public void TheDayIsNotEndedBeforeEight()
        {
            // 19:30 leaves half an hour before eight, so neither the hint nor the summary appears.
            EnterSavedStore(saved => saved.SetMinutesSinceMidnight(19 * 60 + 30));
            OpenShop();
            SitAtDesk();
            Type("press EndDay", "wait 2");
            Assert.DoesNotContain("End Of Day Hint Text", Shown());
            Assert.DoesNotContain("dayText:", Shown());
        }
    }
}
