/*
 * Walks the menus as the host would, by typed commands, and checks which scene is last in the
 * scene list after each step. The splash screen is left either by waiting or by a key. The consent
 * choice is read back from AdConsent across a restart that keeps the data folder. The start screen
 * leads to game mode selection, and its Back button returns.
 */
using _scripts._custom_settings._ad_consent;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Menus
{
    /// <summary>The menus from the splash screen on, played as typed commands.</summary>
    public class MenuFlowTest : GameTest
    {
        /// <summary>
        /// The scene at the last index of the loaded scenes is taken as the current one, so an
        /// added scene counts over the ones loaded before it.
        /// </summary>
        private static string Loaded() => SceneManager.GetSceneAt(SceneManager.sceneCount - 1).name;

        [Fact]
        public void SplashScreenGoesOnByItselfOrOnAKey()
        {
            StartAt();
            Assert.Equal("Splash Screen", Loaded());
            Type("wait 3");
            Assert.Equal("Consent", Loaded());

            Restart();
            Input.PressKey(KeyCode.Return);
            Type("wait 1.5");
            Assert.Equal("Consent", Loaded());
        }

        [Fact]
        public void ConsentStoresTheChoiceAndGoesToTheStartScreen()
        {
            StartAt("Consent");
            Type("click Deny", "wait 1");
            Assert.Equal("Start Screen", Loaded());
            Assert.False(Object.FindObjectOfType<AdConsent>().IsGiven());

            Restart("Consent");
            Assert.False(Object.FindObjectOfType<AdConsent>().IsGiven());
            Type("click Accept", "wait 1");
            Assert.Equal("Start Screen", Loaded());
            Assert.True(Object.FindObjectOfType<AdConsent>().IsGiven());
        }

        [Fact]
        public void AnyKeyOnTheStartScreenGoesToGameModeSelectionAndBackGoesBack()
        {
            StartAt("Start Screen");
            Type("press Jump", "wait 1");
            Assert.Equal("Game Mode Selection", Loaded());
            Assert.Contains("Single player", Shown());

            Type("click Back Button", "wait 1");
            Assert.Equal("Start Screen", Loaded());
        }
    }
}
