/*
 * Puts two other hosted sessions into the in-process session list, one visible and one hidden,
 * then opens the game list from the connect screen. Only the visible session is listed, with its
 * code, player count and region. Clicking its row makes the game's runner a client of that
 * session, which then has two players, and the store loads.
 */
using System.Collections.Generic;
using _modules._simple_fusion._scripts._core;
using Fusion;
using Fusion.Photon.Realtime;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;
using Environment = _modules._simple_fusion._scripts._core.Environment;

namespace Tests.Multiplayer
{
    public class LobbyTest : MultiplayerTest
    {
        /// <summary>Another player's game, open in the Photon cloud: a host runner with no more to it.</summary>
        private static void OtherGame(string roomCode, bool visible)
        {
            // Kept across scene loads, so this runner survives the menus' scene changes.
            var game = new GameObject("Other Game " + roomCode);
            Object.DontDestroyOnLoad(game);
            // PlayerCount 4 and the fixed region eu are what the row is later expected to show as
            // "1 / 4" and "Europe".
            game.AddComponent<NetworkRunner>().StartGame(new StartGameArgs
            {
                GameMode = GameMode.Host, SessionName = roomCode, PlayerCount = 4, IsVisible = visible,
                SessionProperties = new Dictionary<string, SessionProperty> { { "environment", (int)Environment.Production } },
                CustomPhotonAppSettings = new FusionAppSettings { FixedRegion = "eu" }
            });
        }

        [Fact]
        public void TheListShowsTheOpenVisibleGamesAndARowJoinsItsGame()
        {
            StartAt("Game Mode Selection");
            OtherGame("654321", true);
            OtherGame("111111", false);
            Type("click Multiplayer", "wait 1", "click Connect", "wait 1", "click Game List", "wait 2");

            string shown = Shown();
            Assert.Contains("Session Room: 654321", shown);
            Assert.Contains("Session Players: 1 / 4", shown);
            Assert.Contains("Session Region: Europe", shown);
            Assert.DoesNotContain("111111", shown);

            Type("click 654321", "wait 5");
            NetworkRunner runner = HostCore.NetworkRunner;
            Assert.True(runner.IsClient);
            Assert.Equal("654321", runner.SessionInfo.Name);
            Assert.Equal(2, runner.SessionInfo.PlayerCount);
            Assert.True(IsLoaded("Store"));
        }
    }
}
