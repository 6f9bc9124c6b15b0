/*
 * Tests the in-game menu in the store. The first test opens it with its key, and Teleport closes
 * it and brings back a player moved away from the spawn point. Main Menu then leads to the start
 * screen. The second test starts a new game from the consent screen with ads denied and checks the
 * consent row in the menu. It also checks that Menu and Back both close the menu and release the
 * first-person controls.
 */
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._tools;
using Produktivkeller.SimpleUiKit.Core.Menu;
using Tests.Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests.Store3
{
    /// <summary>The in-game menu in the store: opened by its key, closed by it or Back, teleporting, back to the start
    /// screen; its settings rows show the values in force.</summary>
    public class MenuTest : StoreTest
    {
        [Fact]
        public void TheMenuKeyOpensTheMenuWhoseButtonsTeleportAndLeaveForTheStartScreen()
        {
            EnterStore();
            // Passing true also finds the menu while it is inactive.
            var menu = Object.FindObjectOfType<MenuCanvas>(true);
            Assert.True(menu.IsHidden());
            Type("press Menu");
            Assert.False(menu.IsHidden());

            Player player = Object.FindObjectOfType<PlayerManager>().GetLocalPlayer();
            Vector3 spawn = player.transform.position;
            // Moving 5 units on x and z puts the player about 7.07 units away, well beyond the 0.5
            // tolerance below.
            player.transform.position = spawn + new Vector3(5f, 0f, 5f);
            Type("click Menu Button - Teleport", "wait 1");
            Assert.True(menu.IsHidden());
            Assert.True(Vector3.Distance(spawn, player.transform.position) < 0.5f, "at " + player.transform.position + " not " + spawn);

            Type("press Menu", "click Menu Button - Main Menu", "wait 3");
            Assert.Contains("scenes: Start Screen", Shown());
        }

        [Fact]
        public void TheMenuShowsTheAdConsentGivenAtTheStartAndMenuOrBackCloseItAgain()
        {
            StartAt("Consent");
            // Denying consent here is what the menu's ad-consent row must show as Off.
            Type("click Deny", "wait 1", "press Jump", "wait 1", "click Single Player", "wait 1", "click Save Slot 1", "wait 1",
                "type Shop Name Input Field " + ShopName, "click Continue", "click Logo(Clone)", "click Continue",
                "click Color - Green", "click Continue", "wait 5", "click Confirm", "wait 3");
            // A newly made shop opens with a tutorial, which is closed so the menu key reaches the
            // menu.
            CloseTutorial();
            var menu = Object.FindObjectOfType<MenuCanvas>(true);
            var blocker = ProjectContext.Instance.Container.Resolve<InteractionBlocker>();
            Type("press Menu");
            Assert.Contains("Setting - ad-consent: Personalised ads: Off", Shown());
            // While the menu is open, the first-person controls are blocked.
            Assert.True(blocker.AreFirstPersonControlsBlocked());

            // Pressing the Menu key a second time closes the menu.
            Type("press Menu", "wait 1");
            Assert.True(menu.IsHidden());
            Assert.False(blocker.AreFirstPersonControlsBlocked());
            Type("press Menu");
            Assert.False(menu.IsHidden());
            // Back closes it too and unblocks the controls in the same way.
            Type("press Back", "wait 1");
            Assert.True(menu.IsHidden());
            Assert.False(blocker.AreFirstPersonControlsBlocked());
        }
    }
}
