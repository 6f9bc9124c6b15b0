using System.Linq;
using anzu;
using Tests.Store;
using UnityEngine;
using Xunit;

namespace Tests.Store3
{
    /// <summary>The in-store ad spaces: the ad service runs as the game's app only with the player's ad consent.</summary>
    public class AdConsentTest : StoreTest
    {
        [Fact]
        public void TheAdServiceRunsWithTheGamesSettingsOnlyWithConsent()
        {
            EnterStore();
            AnzuAd ad = Object.FindObjectsOfType<AnzuAd>().Single();
            Assert.NotEqual("FALLBACK", ad.ToString());
            Assert.True(AnzuCore.HasGdprConsent);
            Assert.Equal("com.example.shop-simulator-supermarket", AnzuCore.Settings.AppIdentifier);

            Restart("Consent");
            Type("click Deny", "wait 1");
            Assert.False(AnzuCore.HasGdprConsent);
            Assert.Null(AnzuCore.Settings.AppIdentifier);
        }
    }
}
