/*
 * Takes one customer through the register. The card-payment chance is set on every customer,
 * apples are bought, stocked and priced at 0.45, the entry sign is turned, and the test waits for
 * a customer. The cash test first offers one cent too much change, then builds the rest from the
 * largest bill down. The card test first types one cent too much, clears it and types the total.
 * Both tests check the money shown and that the customer has left the register.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using _scripts._by_scene._store._customer;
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
        /// <summary>The day's first customer (all customers paying as chanceForCardPayment says): apples stocked and priced, the shop opened, the customer waiting.</summary>
        private void FirstCustomerAtTheRegister(float chanceForCardPayment)
        {
            EnterStore();
            var contentProvider = Object.FindObjectOfType<ContentProvider>();
            // The private field gets the test's value on each customer the content provider lists:
            // 0 in the cash test and 1 in the card test.
            FieldInfo chance = typeof(Customer).GetField("chanceForCardPayment", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (Customer customer in contentProvider.GetAllCustomers()) chance.SetValue(customer, chanceForCardPayment);
            BuyABoxOfApples();
            StockApples(3);
            SetPrice("0.45");
            TurnEntrySign();
            WaitForACustomerAtTheRegister();
        }

        [Fact]
        public void ACashPayerIsServedWhenTheChangeIsRight()
        {
            FirstCustomerAtTheRegister(0f);
            SitDownAndScan();
            Assert.Equal(RegisterState.TakePayment, Register().RegisterState);
            int total = Register().GetTotalForScannedArticlesOfCurrentCustomer();
            CustomerInStore served = Register().Customers.First();
            StatisticsSnapshot before = Statistics.Instance.GetDailyStatisticsSnapshot();
            Type("look Cash", "press A_InteractSecondary", "wait 1");
            Assert.Equal(RegisterState.GiveChange, Register().RegisterState);

            // One cent too much is refused; then the change is built up coin by coin, as due.
            Type("look Coin 1", "press A_ChangeAdd", "look Change Submit Button", "press A_ChangeSubmit", "wait 1");
            Assert.Equal(RegisterState.GiveChange, Register().RegisterState);
            // Taking the extra cent back leaves the register showing the change still due, which
            // is read back in cents.
            Type("look Coin 1", "press A_ChangeSubtract");
            int due = Cents(Shown(), "Change Due: ");
            // Largest value first: a due of 137 becomes Bill 1, Coin 25, Coin 10, Coin 1, Coin 1.
            // Values of 100 and up are named as bills in whole units, so 2000 is "Bill 20".
            foreach (int coin in new[] { 2000, 1000, 500, 100, 25, 10, 5, 1 })
            {
                for (; due >= coin; due -= coin) Type("look " + (coin >= 100 ? "Bill " + coin / 100 : "Coin " + coin), "press A_ChangeAdd");
            }

            Type("look Change Submit Button", "press A_ChangeSubmit", "wait 3");
            // The expected money is 4600 cents plus the total, shown with two decimals: a total of
            // 135 gives "Money Text: 47.35 $".
            Assert.Contains($"Money Text: {(4600 + total) / 100.0:0.00} $", Shown());
            Assert.Equal(before.Income + total, Statistics.Instance.GetDailyStatisticsSnapshot().Income);
            Assert.True(Statistics.Instance.GetDailyStatisticsSnapshot().Xp > before.Xp);
            Assert.DoesNotContain(served, Register().Customers);
        }

        [Fact]
        public void ACardPayerIsServedWhenTheTypedAmountMatches()
        {
            FirstCustomerAtTheRegister(1f);
            SitDownAndScan();
            int total = Register().GetTotalForScannedArticlesOfCurrentCustomer();
            CustomerInStore served = Register().Customers.First();
            Type("look Card", "press A_InteractSecondary", "wait 1", "look Card Reader", "press A_InteractAuxiliary", "wait 1");
            Assert.Equal(RegisterState.InsertTotalIntoCardReader, Register().RegisterState);

            // One cent over the total: 135 becomes "1.36".
            TypeOnCardReader(((total + 1) / 100.0).ToString("0.00", CultureInfo.InvariantCulture));
            Type("press CashRegisterSubmit", "wait 1");
            Assert.Equal(RegisterState.InsertTotalIntoCardReader, Register().RegisterState);

            // Four back presses remove the four characters of an amount such as "1.36".
            for (int i = 0; i < 4; i++) Type("press CashRegisterButtonBack");
            TypeOnCardReader((total / 100.0).ToString("0.00", CultureInfo.InvariantCulture));
            Type("press CashRegisterSubmit", "wait 3");
            Assert.Contains($"Money Text: {(4600 + total) / 100.0:0.00} $", Shown());
            Assert.DoesNotContain(served, Register().Customers);
        }

        private void TypeOnCardReader(string amount)
        {
            // Each character is one key press: "1.36" gives CashRegisterButton1,
            // CashRegisterButtonDot, CashRegisterButton3, CashRegisterButton6.
            foreach (char c in amount) Type(c == '.' ? "press CashRegisterButtonDot" : "press CashRegisterButton" + c);
        }

        /// <summary>The amount shown after that label, in cents.</summary>
        private static int Cents(string shown, string label)
        {
            // The amount runs from just after the label to the next space: in "Change Due: 1.37 $"
            // it is "1.37".
            int start = shown.IndexOf(label) + label.Length;
            string amount = shown.Substring(start, shown.IndexOf(' ', start) - start);
            // Rounding after the multiplication keeps a value such as 1.37, which a double cannot
            // hold exactly, from being cut to 136.
            return (int)System.Math.Round(double.Parse(amount, CultureInfo.InvariantCulture) * 100);
        }
    }
}
