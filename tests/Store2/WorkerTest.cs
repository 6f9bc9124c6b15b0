/*
 * Tests workers hired from the desk's Workers App. A hired cashier serves customers at the
 * register, so the money grows by at least one sale. Wages are taken at eight, and a fired worker
 * is removed from the store. A worker whose shop level is above the shop's is not hired.
 */
using System.Linq;
using _scripts._by_scene._store._worker;
using Xunit;

namespace Tests.Store2
{
    public class WorkerTest : OfficeTest
    {
        [Fact]
        public void AHiredCashierServesTheCustomersAtTheRegister()
        {
            // 200000 cents, 2000.00 $, leaves enough money for the purchases and the wages below.
            EnterSavedStore(saved => saved.SetMoneyInCents(200000));
            Hire();
            Assert.Contains("notification: Worker hired: Carla works for you now.", Shown());
            Assert.Contains("<b>Working as:</b> Cashier", Shown());
            // Filtering with w => w leaves out destroyed Unity objects that are still listed, so
            // only a worker that really exists is counted.
            Assert.Single(WorkerInStore.All.Where(w => w));

            // A shelf of apples at 0.49 $ each, then the shop opens; the cashier takes the customers' money.
            Type("click Shop App", "click Apple", "click Buy", "wait 2");
            StandUp();
            Type("look Box Spawn Marker", "press InteractWithComputerPrimary", "press Interact", "look Shelf Compartment(Clone)",
                "press Use", "press Use", "press Use", "press Use", "press Throw", "wait 1",
                "look Price Label", "press InteractWithComputerPrimary", "wait 1", "type Price Input Field 0.49", "click Confirm Price", "wait 1");
            // The baseline is read once the shelf is stocked and priced, so the purchases so far
            // are not counted.
            int money = MoneyShown();
            OpenShop();
            // The loop waits in 10 second steps, at most 30 of them, until at least 49 cents, one
            // apple at 0.49 $, has come in.
            for (int i = 0; i < 30 && MoneyShown() < money + 49; i++) Type("wait 10");
            // The loop can end on its count alone, so the outcome is checked again here.
            Assert.True(MoneyShown() >= money + 49);
        }

        [Fact]
        public void TheWagesArePaidAtEightAndAFiredWorkerLeaves()
        {
            // The clock starts at 19:58 so that eight is reached within the wait after opening.
            EnterSavedStore(saved => { saved.SetMinutesSinceMidnight(19 * 60 + 58); saved.SetMoneyInCents(200000); });
            Hire();
            StandUp();
            OpenShop();
            Type("wait 4");
            Assert.Contains("notification: Wages paid: Your workers were paid <color=red>-80.00 $</color>.", Shown());
            // 2000.00 $ less the 80.00 $ of wages leaves 1920.00 $.
            Assert.Contains("Money Text: 1920.00 $", Shown());

            SitAtDesk();
            Type("click Fire Worker", "wait 1");
            Assert.Contains("notification: Worker fired: Carla no longer works for you.", Shown());
            Assert.Contains("<b>Working as:</b> -", Shown());
            // After firing, no live worker is left in the store.
            Assert.Empty(WorkerInStore.All.Where(w => w));
        }

        [Fact]
        public void AWorkerAboveTheShopLevelIsNotHired()
        {
            EnterSavedStore(saved => saved.SetMoneyInCents(200000));
            SitAtDesk();
            // Two SelectNext presses move to the third worker listed, Dario.
            Type("click Workers App", "press SelectNext", "press SelectNext");
            Assert.Contains("Worker Name: Dario", Shown());
            // Shows the shop's level 1 in red against the 2 that this worker needs.
            Assert.Contains("Shop level <b><color=red>1</color></b>/<b>2</b>", Shown());
            Type("click Hire As Cashier", "wait 1");
            // The click changes nothing, because the worker stays unassigned.
            Assert.Contains("<b>Working as:</b> -", Shown());
            Assert.Empty(WorkerInStore.All.Where(w => w));
        }
    }
}
