using System.IO;
using Xunit;

namespace Tests.Store2
{
    public class ExploreTest : OfficeTest
    {
        [Fact]
        public void Explore()
        {
            EnterSavedStore(p => { p.SetMinutesSinceMidnight(19 * 60 + 59); });
            var log = new System.Text.StringBuilder();
            void Step(params string[] lines) { foreach (var l in lines) { Output.Clear(); Type(l); log.AppendLine("> " + l); foreach (var o in Output) log.AppendLine(o); } log.AppendLine(Shown()); File.WriteAllText("/tmp/p3-explore.txt", log.ToString()); }
            Step("wait 1");
            Step("look Entry Sign Marker", "press InteractWithComputerPrimary", "wait 3");
            Step("look Desk(Clone)", "press InteractWithComputerPrimary", "wait 2");
            Step("press EndDay", "wait 2");
            Step("click Continue Day", "wait 10");
            Step("click News App", "wait 1");
        }
    }
}
