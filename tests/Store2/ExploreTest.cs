using System.IO;
using Xunit;

namespace Tests.Store2
{
    public class ExploreTest : OfficeTest
    {
        [Fact]
        public void Explore()
        {
            EnterSavedStore(p => { p.SetMoneyInCents(200000); });
            var log = new System.Text.StringBuilder();
            void Step(params string[] lines) { foreach (var l in lines) { Output.Clear(); Type(l); log.AppendLine("> " + l); foreach (var o in Output) log.AppendLine(o); } log.AppendLine(Shown()); File.WriteAllText("/tmp/p3-explore.txt", log.ToString()); }
            SitAtDesk();
            Step("click Workers App", "press SelectNext", "click Hire As Cashier", "wait 1");
            Step("click Shop App", "click realistic-supermarket.shop-item.apple.name", "click Buy", "wait 2");
            StandUp();
            Step("look Box Spawn Marker", "press InteractWithComputerPrimary", "press Interact", "look Shelf Compartment(Clone)",
                "press Use", "press Use", "press Use", "press Use", "press Use", "press Use", "press Throw", "wait 1");
            Step("look Price Label", "press InteractWithComputerPrimary", "wait 1", "type Price Input Field 0.49", "click Confirm Price", "wait 1");
            OpenShop();
            for (int i = 0; i < 6; i++) Step("wait 20");
            log.AppendLine("customers: " + _scripts._by_scene._store._statistics.Statistics.Instance.GetDailyStatisticsSnapshot().Customers + " income " + _scripts._by_scene._store._statistics.Statistics.Instance.GetDailyStatisticsSnapshot().Income);
            File.WriteAllText("/tmp/p3-explore.txt", log.ToString());
        }
    }
}
