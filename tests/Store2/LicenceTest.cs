/*
 * Checks licences in the Licenses app. The dairy licence unlocks only when its day, shop level and
 * price are met, and then makes milk buyable. The drinks licence counts apples sold by the
 * cashier. The sweets licence lists the income, card payments and served customers it still lacks.
 * Several tests buy the storage room first to reach level 2.
 */
using Xunit;

namespace Tests.Store2
{
    public class LicenceTest : OfficeTest
    {
        [Fact]
        public void AnUnlockedLicenceTakesItsPriceAndItsArticleCanBeBought()
        {
            EnterSavedStore(saved => { saved.SetDay(2); saved.SetMoneyInCents(200000); });
            SitAtDesk();
            Type("click Shop App", "click Treats");
            // Before the licence, the Treats category offers no milk.
            Assert.DoesNotContain("Shop Item Name: Milk", Shown());

            // The storage room's 100 XP raise the shop to level 2, which the dairy licence requires.
            Type("click Construction App", "press SelectNext", "click Unlock Extension", "wait 2");
            Type("click Licenses App");
            Assert.Contains("License Category Name: Corner shop", Shown());
            Assert.Contains("License Item Name: Dairy", Shown());
            // The second SelectNext reaches the dairy licence, whose day and level both show in
            // green as met.
            Type("press SelectNext", "press SelectNext");
            Assert.Contains("Day <b><color=#00BB00>2</color></b>/<b>2</b>, Shop level <b><color=#00BB00>2</color></b>/<b>2</b>", Shown());
            Type("click Unlock License", "wait 2");
            // 2000.00 $ less 400.00 $ for the room and 300.00 $ for the licence.
            Assert.Contains("Money Text: 1300.00 $", Shown());
            Assert.Contains("notification: Licence unlocked: You can now sell Dairy.", Shown());
            Assert.DoesNotContain("License Item Name: Dairy", Shown());

            Type("click Shop App", "click Treats");
            Assert.Contains("Shop Item Name: Milk", Shown());
        }

        [Fact]
        public void ALicenceCountsTheArticlesSoldTowardsItsRequirement()
        {
            EnterSavedStore(saved => saved.SetMoneyInCents(200000));
            Hire();
            Type("click Shop App", "click Apple", "click Buy", "wait 2");
            StandUp();
            Type("look Box Spawn Marker", "press InteractWithComputerPrimary", "press Interact", "look Shelf Compartment(Clone)",
                "press Use", "press Use", "press Use", "press Use", "press Throw", "wait 1");
            int money = MoneyShown();
            OpenShop();
            // Up to thirty ten-second waits, until the money has risen by at least 49 cents.
            for (int i = 0; i < 30 && MoneyShown() < money + 49; i++) Type("wait 10");

            // The drinks licence asks for 20 apples sold; the cashier's sales count towards it.
            SitAtDesk();
            Type("click Licenses App", "press SelectNext");
            // Between one and four of the four stocked apples are sold, shown in red against the
            // 20 needed.
            Assert.Matches(@"Apple \(<b><color=red>[1-4]</color></b>/<b>20</b>\)", Shown());
        }

        [Fact]
        public void ALicenceIsRefusedBeforeItsDayAndLevelAndShowsThem()
        {
            EnterSavedStore(saved => saved.SetMoneyInCents(200000));
            SitAtDesk();
            Type("click Licenses App", "press SelectNext", "press SelectNext");
            // Day 1 and level 1 show in red against the 2 that each requires.
            Assert.Contains("Day <b><color=red>1</color></b>/<b>2</b>, Shop level <b><color=red>1</color></b>/<b>2</b>", Shown());
            Type("click Unlock License", "wait 2");
            // The money is unchanged and the licence is still listed.
            Assert.Contains("Money Text: 2000.00 $", Shown());
            Assert.Contains("License Item Name: Dairy", Shown());
        }

        [Fact]
        public void ALicenceIsRefusedWithoutItsPrice()
        {
            // 600.00 $ pays the 400.00 $ room and leaves 200.00 $, too little for the licence.
            EnterSavedStore(saved => { saved.SetDay(2); saved.SetMoneyInCents(60000); });
            SitAtDesk();
            Type("click Construction App", "press SelectNext", "click Unlock Extension", "wait 2");
            Type("click Licenses App", "press SelectNext", "press SelectNext", "click Unlock License", "wait 2");
            Assert.Contains("Money Text: 200.00 $", Shown());
            Assert.Contains("License Item Name: Dairy", Shown());
        }

        [Fact]
        public void ALicenceIsRefusedWhileItsCustomersIncomeAndCardPaymentsAreMissingAndShowsThem()
        {
            EnterSavedStore(saved => saved.SetMoneyInCents(200000));
            SitAtDesk();
            Type("click Licenses App", "click Marketing", "press SelectNext", "press SelectNext");
            Assert.Contains("License Name: Sweets", Shown());
            // All three requirements start at zero, shown in red.
            Assert.Contains("Income <b><color=red>0.00 $</color></b>/<b>500.00 $</b>, Card payments <b><color=red>0</color></b>/<b>5</b>, " +
                            "Served customers <b><color=red>0</color></b>/<b>10</b>", Shown());
            Type("click Unlock License", "wait 2");
            // The refused licence leaves the money untouched and stays in the list.
            Assert.Contains("Money Text: 2000.00 $", Shown());
            Assert.Contains("License Item Name: Sweets", Shown());
        }
    }
}
