/*
 * Checks rent invoices. The first one arrives at nine on day 5 and is paid in the Invoices app.
 * Payment is refused with too little money. An invoice still unpaid after its due day is charged a
 * late fee when the next day starts. Invoices are put into the save through Rent, which fills
 * SerializableInvoiceData as a rent invoice.
 */
using System.Collections.Generic;
using _scripts._by_scene._store._computer._invoices_application;
using _scripts._by_scene._store._invoices;
using Xunit;

namespace Tests.Store2
{
    public class InvoiceTest : OfficeTest
    {
        [Fact]
        public void TheRentInvoiceArrivesAtNineAndIsPaidInTheInvoicesApplication()
        {
            // The first rent is due on day 5: five days of the start area's rent (1.99 $ a day).
            EnterSavedStore(saved => { saved.SetDay(5); saved.SetMinutesSinceMidnight(8 * 60 + 59); });
            // From 08:59, three seconds of open shop pass nine, when the invoice arrives.
            OpenShop();
            Type("wait 3");
            // Each dot in the pattern matches any one character of the invoice number.
            Assert.Matches("notification: New invoice: Invoice .... has arrived.", Shown());

            SitAtDesk();
            Type("click Invoices App", "press GoToNext");
            Assert.Matches("Invoice Name: INV-....: Rent \\(day 5\\)", Shown());
            Assert.Contains("(5x 1.99 $)", Shown());
            int money = MoneyShown();
            Type("click Pay Invoice", "wait 2");
            // 5 x 1.99 $ = 995 cents.
            Assert.Equal(money - 995, MoneyShown());
            Assert.Contains("Invoices Pill Count: 0", Shown());
            Assert.Matches("notification: Invoice paid: Invoice .... is paid.", Shown());
        }

        [Fact]
        public void AnInvoiceIsNotPaidWithoutTheMoney()
        {
            EnterSavedStore(saved =>
            {
                saved.SetMoneyInCents(500);
                // 995 cents are due against 500 at hand, so payment must fail and the pill count
                // stay at one.
                saved.SetDailyInvoices(new List<SerializableInvoiceData> { Rent("AB12", 5, 10, 995) });
            });
            SitAtDesk();
            Type("click Invoices App", "press GoToNext", "click Pay Invoice");
            Assert.Contains("Money Text: 5.00 $", Shown());
            Assert.Contains("Invoices Pill Count: 1", Shown());
        }

        [Fact]
        public void AnUnpaidInvoicePastItsDueDayIsChargedItsLateFeeWhenTheNextDayStarts()
        {
            EnterSavedStore(saved =>
            {
                saved.SetDay(10);
                saved.SetMinutesSinceMidnight(19 * 60 + 59);
                // Due on day 10, the invoice is still open as day 10 ends.
                saved.SetDailyInvoices(new List<SerializableInvoiceData> { Rent("AB12", 5, 10, 995) });
            });
            OpenShop();
            Type("wait 3");
            SitAtDesk();
            int money = MoneyShown();
            Type("press EndDay", "wait 2", "click Continue Day", "wait 4");
            Assert.Contains("Day Text: Day 11", Shown());
            // The late fee is 199 cents, which the notification shows as 1.99 $.
            Assert.Equal(money - 199, MoneyShown());
            Assert.Contains("notification: Invoice overdue: Late fee for invoice <b>AB12</b>: <color=red>1.99 $</color>", Shown());
        }

        /// <summary>
        /// Builds a rent invoice from a guid, the day issued, the due day and the amount in cents.
        /// </summary>
        private static SerializableInvoiceData Rent(string guid, int day, int dueDay, int cents)
        {
            return new SerializableInvoiceData { InvoiceGuid = guid, InvoiceType = InvoiceType.Rent, DayOfInvoice = day, DayDue = dueDay, AmountDue = cents };
        }
    }
}
