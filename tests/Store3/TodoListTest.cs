using Tests.Store2;
using Xunit;

namespace Tests.Store3
{
    /// <summary>The to-do list shows what is open: the day's unpaid invoice appears on it.</summary>
    public class TodoListTest : OfficeTest
    {
        [Fact]
        public void TheDaysRentInvoiceShowsOnTheTodoList()
        {
            EnterSavedStore(saved => saved.SetMinutesSinceMidnight(8 * 60 + 58));
            Assert.DoesNotContain("To-do Invoices Count:", Shown());

            OpenShop();
            Type("wait 25");
            Assert.Contains("To-do Invoices Count: 1", Shown());
        }
    }
}
