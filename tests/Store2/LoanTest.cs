/*
 * Takes a loan at the office desk and follows it to its first instalment. The first test takes the
 * loan late in the day and ends the day. It then opens the shop on the next day and pays the loan
 * invoice. The second test checks what the Loans App shows once a loan is held, and that a loan
 * needing a higher shop level is refused.
 */
using Xunit;

namespace Tests.Store2
{
    public class LoanTest : OfficeTest
    {
        [Fact]
        public void ATakenLoanAddsItsMoneyAndItsInstalmentWithInterestIsInvoicedTheNextDay()
        {
            // 19 * 60 + 59 = 1199 minutes past midnight, so the clock stands at 19:59 before the
            // day is ended below.
            EnterSavedStore(saved => saved.SetMinutesSinceMidnight(19 * 60 + 59));
            SitAtDesk();
            Type("click Loans App");
            Assert.Contains("Loan Item Name: Small loan", Shown());
            Assert.Contains("Loan Item Amount: 20000.00 $", Shown());
            Type("press SelectNext", "click Take Loan", "wait 2");
            // The money rises from 50.00 $ to 1050.00 $, which is the 1000.00 $ the notification
            // says was lent.
            Assert.Contains("Money Text: 1050.00 $", Shown());
            Assert.Contains("notification: Loan granted: <b>CORNER BANK</b> lent you <color=#00BB00>1000.00 $</color>.", Shown());

            StandUp();
            OpenShop();
            Type("wait 3");
            SitAtDesk();
            // Ending and continuing the day moves play to day 2, the day the second test gives for
            // the first payment.
            Type("press EndDay", "wait 2", "click Continue Day", "wait 4");
            StandUp();
            OpenShop();
            Type("wait 25");
            SitAtDesk();
            Type("click Invoices App", "press GoToNext");
            // Each dot in the regex stands for any single character of the invoice number.
            Assert.Matches("Invoice Name: INV-....: Loan \\(day 1\\)", Shown());
            int money = MoneyShown();
            Type("click Pay Invoice", "wait 2");
            // 10500 cents is the 105.00 $ instalment, and paying it takes exactly that from the
            // money.
            Assert.Equal(money - 10500, MoneyShown());

            Type("click Loans App");
            Assert.Contains("Loan Name: Small loan", Shown());
            // After one instalment the loan is still held, so a second one cannot be taken.
            Assert.Contains("You already have a loan from <b>CORNER BANK</b>.", Shown());
        }

        [Fact]
        public void ATakenLoanShowsAsTakenAndALoanAboveTheShopLevelIsRefused()
        {
            EnterSavedStore(saved => { });
            SitAtDesk();
            Type("click Loans App", "press SelectNext", "click Take Loan", "wait 2");
            Assert.Contains("Money Text: 1050.00 $", Shown());
            Assert.Contains("You already have a loan from <b>CORNER BANK</b>.", Shown());
            Assert.Contains("You still owe: <b>1050.00 $</b>", Shown());
            // 105.00 $ is a tenth of the 1050.00 $ owed.
            Assert.Contains("Your next payment: <b>105.00 $</b> on day <b>2</b>", Shown());
            Assert.DoesNotContain("Take Loan", Shown());

            Type("press SelectNext");
            Assert.Contains("Loan Name: Medium loan", Shown());
            // At shop level 1 the Medium loan only shows the level it needs, with no Take Loan
            // button.
            Assert.Contains("Reach shop level <b>3</b> to take this loan.", Shown());
            Assert.DoesNotContain("Take Loan", Shown());
        }
    }
}
