using Xunit;

namespace Tests.Store2
{
    public class LoanTest : OfficeTest
    {
        [Fact]
        public void ATakenLoanAddsItsMoneyAndItsInstalmentIsInvoicedTheNextDay()
        {
            EnterSavedStore(saved => saved.SetMinutesSinceMidnight(19 * 60 + 59));
            SitAtDesk();
            Type("click Loans App");
            Assert.Contains("Loan Item Name: Small loan", Shown());
            Assert.Contains("Loan Item Amount: 20000.00 $", Shown());
            Type("press SelectNext", "click Take Loan", "wait 2");
            Assert.Contains("Money Text: 1050.00 $", Shown());
            Assert.Contains("notification: Loan granted: <b>CORNER BANK</b> lent you <color=#00BB00>1000.00 $</color>.", Shown());

            StandUp();
            OpenShop();
            Type("wait 3");
            SitAtDesk();
            Type("press EndDay", "wait 2", "click Continue Day", "wait 4");
            StandUp();
            OpenShop();
            Type("wait 25");
            SitAtDesk();
            Type("click Invoices App", "press GoToNext");
            Assert.Matches("Invoice Name: INV-....: Loan \\(day 1\\)", Shown());
            int money = MoneyShown();
            Type("click Pay Invoice", "wait 2");
            Assert.Equal(money - 10000, MoneyShown());
        }

        [Fact]
        public void TheSameLoanIsNotTakenAgainWhileItRuns()
        {
            EnterSavedStore(saved => { });
            SitAtDesk();
            Type("click Loans App", "press SelectNext", "click Take Loan", "wait 2");
            Assert.Contains("Money Text: 1050.00 $", Shown());

            Type("press SelectNext", "click Take Loan", "wait 2");
            Assert.Contains("Loan Name: Small loan", Shown());
            Assert.Contains("Money Text: 1050.00 $", Shown());
        }
    }
}
