using Tests.Store2;
using Xunit;

namespace Tests.Store3
{
    /// <summary>The to-do list shows what is open: the day's unpaid invoice is on it until it is paid.</summary>
    public class TodoListTest : OfficeTest
    {
        [Fact]
        public void AnUnpaidInvoiceIsOnTheTodoListUntilItIsPaid()
        {
            EnterSavedStore(saved => { saved.SetDay(5); saved.SetMinutesSinceMidnight(8 * 60 + 59); });
            Assert.DoesNotContain("To-do Invoices Count:", Shown());

            OpenShop();
            Type("wait 3");
            SitAtDesk();
            Type("click Invoices App", "wait 1");
            Assert.Contains("To-do Invoices Count: 1", Shown());

            Type("press GoToNext", "click Pay Invoice", "wait 2");
            Assert.DoesNotContain("To-do Invoices Count:", Shown());
        }
    }
}
