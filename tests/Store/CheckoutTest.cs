using System.Reflection;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._statistics;
using JaldaLor.ShopSimulatorModding.Customer;
using UnityEngine;
using Xunit;

namespace Tests.Store
{
    public class CheckoutTest : StoreTest
    {
        /// <summary>The day's first customer: apples stocked and priced, the shop opened, the customer waiting.</summary>
        private void FirstCustomerAtTheRegister()
        {
            EnterStore();
            BuyABoxOfApples();
            StockApples(3);
            SetPrice("0.45");
            TurnEntrySign();
            WaitForACustomerAtTheRegister();
        }

        [Fact]
        public void ACashPayerIsServedWhenTheChangeIsRight()
        {
            FirstCustomerAtTheRegister();
            SitDownAndScan();
            Assert.Equal(RegisterState.TakePayment, Register().RegisterState);
            int xp = Statistics.Instance.GetDailyStatisticsSnapshot().Xp;
            Type("look Cash", "press A_InteractSecondary", "wait 1");
            Assert.Contains("Change Due: 0.00 $", Shown());

            Type("look Coin 5", "press A_ChangeAdd", "look Change Submit Button", "press A_ChangeSubmit", "wait 1");
            Assert.Equal(RegisterState.GiveChange, Register().RegisterState);
            Assert.Contains("Money Text: 44.00 $", Shown());

            Type("look Coin 5", "press A_ChangeSubtract", "look Change Submit Button", "press A_ChangeSubmit", "wait 3");
            Assert.Contains("Money Text: 44.45 $", Shown());
            Assert.Equal(45, Statistics.Instance.GetDailyStatisticsSnapshot().Income);
            Assert.True(Statistics.Instance.GetDailyStatisticsSnapshot().Xp > xp);
            Assert.Empty(Register().Customers);
        }

        [Fact]
        public void ACardPayerIsServedWhenTheTypedAmountMatches()
        {
            EnterStore();
            // Every customer of the scenario pays by card.
            var contentProvider = Object.FindObjectOfType<ContentProvider>();
            FieldInfo chance = typeof(Customer).GetField("chanceForCardPayment", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (Customer customer in contentProvider.GetAllCustomers()) chance.SetValue(customer, 1f);
            BuyABoxOfApples();
            StockApples(3);
            SetPrice("0.45");
            TurnEntrySign();
            WaitForACustomerAtTheRegister();
            SitDownAndScan();
            Type("look Card", "press A_InteractSecondary", "wait 1", "look Card Reader", "press A_InteractAuxiliary", "wait 1");
            Assert.Equal(RegisterState.InsertTotalIntoCardReader, Register().RegisterState);

            Type("press CashRegisterButton0", "press CashRegisterButtonDot", "press CashRegisterButton4", "press CashRegisterButton4",
                "press CashRegisterSubmit", "wait 1");
            Assert.Contains("Card Reader Display: 0.44", Shown());
            Assert.Equal(RegisterState.InsertTotalIntoCardReader, Register().RegisterState);

            Type("press CashRegisterButtonBack", "press CashRegisterButton5", "press CashRegisterSubmit", "wait 3");
            Assert.Contains("Money Text: 44.45 $", Shown());
            Assert.Empty(Register().Customers);
        }
    }
}
