using _scripts._by_scene._store._money;
using _scripts._by_scene._store._time;
using QFSW.QC;
using Tests.Store;
using UnityEngine;
using Xunit;

namespace Tests.Store3
{
    /// <summary>
    /// The debug console in a build: DisableDebugFeaturesInBuild turns it off (its unlock value is not
    /// set), so its commands are refused and the store stays as it was.
    /// </summary>
    public class DebugConsoleTest : StoreTest
    {
        [Fact]
        public void TheConsoleRefusesDebugCommandsWhileTheBuildGateHolds()
        {
            EnterStore();
            int cents = Money.Instance.Cents;
            int day = Day.Instance.DayValue;

            Assert.False(Object.FindObjectOfType<QuantumConsole>(true).enabled);
            Type("console AddMoney 10", "console EndDay");

            Assert.Contains("the console did not run 'AddMoney 10'", Output);
            Assert.Contains("the console did not run 'EndDay'", Output);
            Assert.Equal(cents, Money.Instance.Cents);
            Assert.Equal(day, Day.Instance.DayValue);
        }
    }
}
