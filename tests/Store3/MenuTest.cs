using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using Produktivkeller.SimpleUiKit.Core.Menu;
using Tests.Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Store3
{
    /// <summary>The in-game menu in the store: opened by its key, teleporting, back to the start screen.</summary>
    public class MenuTest : StoreTest
    {
        [Fact]
        public void TheMenuKeyOpensTheMenuWhoseButtonsTeleportAndLeaveForTheStartScreen()
        {
            EnterStore();
            var menu = Object.FindObjectOfType<MenuCanvas>(true);
            Assert.True(menu.IsHidden());
            Type("press Menu");
            Assert.False(menu.IsHidden());

            Player player = Object.FindObjectOfType<PlayerManager>().GetLocalPlayer();
            Vector3 spawn = player.transform.position;
            player.transform.position = spawn + new Vector3(5f, 0f, 5f);
            Type("click Menu Button - Teleport", "wait 1");
            Assert.True(menu.IsHidden());
            Assert.True(Vector3.Distance(spawn, player.transform.position) < 0.5f, "at " + player.transform.position + " not " + spawn);

            Type("press Menu", "click Menu Button - Main Menu", "wait 3");
            Assert.Contains("scenes: Start Screen", Shown());
        }
    }
}
