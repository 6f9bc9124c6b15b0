/*
 * Opens the in-game menu in the store, clicks four settings once each, and compares the shown
 * lines from before the clicks, after them, and after a fresh start with the same data. Ad consent
 * and language are checked as exact texts. Currency and multiplayer region are only checked as
 * changed, and then as kept.
 */
using Tests.Store;
using Xunit;

namespace Tests.Menus
{
    /// <summary>The settings in the in-game menu: a choice changes what they say and is kept after a restart.</summary>
    public class SettingsTest : StoreTest
    {
        [Fact]
        public void AChangedSettingShowsItsNewValueAndIsKeptAfterARestart()
        {
            EnterStore();
            Type("press Menu");
            string before = Shown();
            Assert.Contains("Setting - ad-consent: Personalised ads: On", before);

            Assert.Contains("Setting - language: Language: English", before);
            Type("click Setting - currency", "click Setting - ad-consent", "click Setting - multi-player-region", "click Setting - language");
            string after = Shown();
            Assert.Contains("Setting - ad-consent: 个性化广告: 关", after);
            Assert.Contains("Setting - language: 语言: 简体中文", after);
            Assert.NotEqual(Line(before, "Setting - currency"), Line(after, "Setting - currency"));
            Assert.NotEqual(Line(before, "Setting - multi-player-region"), Line(after, "Setting - multi-player-region"));

            // Stopping leaves the data folder in place, since only Dispose deletes it, so the next
            // start reads the changed settings.
            Host.Start.Stop();
            EnterStore();
            Type("press Menu");
            string restarted = Shown();
            Assert.Equal(Line(after, "Setting - currency"), Line(restarted, "Setting - currency"));
            Assert.Equal(Line(after, "Setting - multi-player-region"), Line(restarted, "Setting - multi-player-region"));
            Assert.Contains("Setting - ad-consent: 个性化广告: 关", restarted);
        }

        /// <summary>
        /// Returns the first shown line that starts with the prefix, or null when no line does.
        /// </summary>
        private static string Line(string shown, string start)
        {
            foreach (string line in shown.Split('\n'))
                if (line.StartsWith(start)) return line;
            return null;
        }
    }
}
