using System.IO;
using System.Threading;
using _scripts._by_scene._store._click_and_collect;
using Xunit;

namespace Tests.Store2
{
    public class ExploreTest : OfficeTest
    {
        [Fact]
        public void Explore()
        {
            EnterSavedStore(p => { p.SetDay(3); p.SetMinutesSinceMidnight(8 * 60 + 59); p.SetMoneyInCents(200000); });
            var log = new System.Text.StringBuilder();
            void Step(params string[] lines) { foreach (var l in lines) { Output.Clear(); Type(l); log.AppendLine("> " + l); foreach (var o in Output) log.AppendLine(o); } log.AppendLine(Shown()); File.WriteAllText("/tmp/p3-explore.txt", log.ToString()); }
            SitAtDesk();
            Type("click Shop App", "click realistic-supermarket.shop-item.apple.name", "click Buy", "wait 2");
            StandUp();
            Type("look Box Spawn Marker", "press InteractWithComputerPrimary", "press Interact", "look Shelf Compartment(Clone)",
                "press Use", "press Use", "press Use", "press Use", "press Use", "press Use", "press Throw", "wait 1");
            OpenShop();
            for (int i = 0; i < 200 && ClickAndCollectOrders.Instance.GetCurrentOrders().Count == 0; i++) { Thread.Sleep(50); Type("wait 1"); }
            log.AppendLine("orders " + ClickAndCollectOrders.Instance.GetCurrentOrders().Count);
            foreach (var o in ClickAndCollectOrders.Instance.GetCurrentOrders()) foreach (var a in o.ClickAndCollectArticles) log.AppendLine(o.Hash + " " + a.ArticleId + " x" + a.Amount + " @" + a.PricePerArticle);
            Step("press Tab", "wait 12", "press Tab", "wait 1");
            SitAtDesk();
            string hash = ClickAndCollectOrders.Instance.GetCurrentOrders()[0].Hash;
            Step("click Click and Collect App", "click " + hash, "wait 1");
            Step("click Accept Order", "wait 2");
            for (int i = 0; i < 20; i++) { Thread.Sleep(100); Type("wait 0.5"); }
            StandUp();
            log.AppendLine("crates " + UnityEngine.Object.FindObjectsOfType<ClickAndCollectBoxInStore>().Length);
            Step("look Box Spawn Marker", "press InteractWithComputerPrimary", "wait 1");
            Step("look Shelf Compartment(Clone)", "press ClickAndCollectBox_TakeFromShelf", "wait 1", "press ClickAndCollectBox_TakeFromShelf", "wait 1");
            Step("look Click and Collect Table(Clone)", "press CarryBox_Deliver", "wait 2");
        }
    }
}
