/*
 * Hosts a game and joins a second runner by the session's room code in the same process, then
 * checks the store from the host's side. It covers both players present and listed, client RPCs
 * for the employee, the desk and the computer, a row's slider setting that player's voice volume,
 * kicking, the client leaving, a full session refusing a third runner, and the host leaving.
 */
using System.Linq;
using System.Threading.Tasks;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._photon_fusion._proximity_voice_chat;
using _scripts._by_scene._store._computer;
using _scripts._by_scene._store._desk;
using _scripts._by_scene._store._employee;
using _scripts._by_scene._store._player_list;
using Fusion;
using Host;
using Photon.Voice.Unity;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    /// <summary>A host and a client runner in one process, in the host's store.</summary>
    public class TwoPlayersTest : MultiplayerTest
    {
        /// <summary>
        /// Filled by HostAndJoin through the out parameter; later checks read its NetworkRunner,
        /// and a null runner is taken as the client having stopped.
        /// </summary>
        private FusionCore _client;

        private void HostAndJoin(params string[] settings)
        {
            HostGame(settings);
            // Result blocks until the join task ends, and Ok must hold before the one-second wait
            // lets both players settle.
            Assert.True(JoinAsClient(HostCore.NetworkRunner.SessionInfo.Name, out _client).Result.Ok);
            Type("wait 1");
        }

        /// <summary>
        /// The client's Player is looked up in the host scene's PlayerManager by the client
        /// runner's local PlayerRef.
        /// </summary>
        private Player ClientPlayer => Players.Get(_client.NetworkRunner.LocalPlayer);

        /// <summary>
        /// Matches a list row by its Player Name text containing the player's name; First throws
        /// when no row matches.
        /// </summary>
        private static PlayerListEntry EntryOf(Player player) =>
            Object.FindObjectsOfType<PlayerListEntry>()
                .First(e => e.transform.Find("Player Name").GetComponent<TMPro.TMP_Text>().text.Contains(player.GetNameFromPlatformIfPossible()));

        [Fact]
        public void TheClientJoinsByCodeAndBothPlayersAreInTheStoreAndTheList()
        {
            HostAndJoin();

            Assert.True(_client.NetworkRunner.IsClient);
            // Runner players, spawned Player objects and list rows are each counted, and each must
            // reach two.
            Assert.Equal(2, HostCore.NetworkRunner.ActivePlayers.Count());
            Assert.Equal(2, Players.GetAllPlayers().Count);
            Assert.True(Players.GetAllPlayers().Single(p => p.IsHost).Object.InputAuthority == HostCore.LocalPlayerRef);
            Assert.Equal(2, Object.FindObjectsOfType<PlayerListEntry>().Length);

            Type("click Confirm", "press PlayerList");
            string shown = Shown();
            Assert.Contains("Players (2/4)", shown);
            Assert.Contains("Player Name: <b>Player 3</b>", shown);
            Assert.Contains("Player Name: Player 0", shown);
        }

        [Fact]
        public void AClientsRpcReachesTheHost()
        {
            HostAndJoin();

            ClientPlayer.GetComponent<PlayerCharacterSelectionRPC>().RPC_SelectEmployee("employee-2");
            Type("wait 0.1");

            // The client is found on the host side as the one player whose input authority is not
            // the host's local PlayerRef.
            Player seenByHost = Players.GetAllPlayers().Single(p => p.Object.InputAuthority != HostCore.LocalPlayerRef);
            Assert.Equal("employee-2", seenByHost.GetComponentInChildren<EmployeeInStore>().EmployeeId);
        }

        [Fact]
        public void AClientsUseOfTheDeskComputerIsTheClients()
        {
            HostAndJoin();
            var desk = Object.FindObjectOfType<DeskInStore>().GetComponent<MultiplayerInteractionTarget>();
            var computer = Object.FindObjectOfType<Computer>();

            // The interaction request is sent before the computer start, and the one-second wait
            // lets both RPCs be handled.
            ClientPlayer.GetComponent<PlayerInteractionRPC>().RPC_RequestInteraction(desk);
            ClientPlayer.GetComponent<PlayerComputerRPC>().RPC_StartApplicationOnComputer(computer, ComputerApplicationId.Shop);
            Type("wait 1");
            Assert.Equal(_client.NetworkRunner.LocalPlayer, desk.PlayerRef);
            Assert.Same(desk, ClientPlayer.MultiplayerInteractionTarget);
            Assert.Equal(ComputerApplicationId.Shop, computer.ComputerApplicationId);
        }

        [Fact]
        public void TheSliderOfAPlayersRowSetsThatPlayersVolume()
        {
            HostAndJoin();
            Player client = ClientPlayer;
            PlayerListEntry entry = EntryOf(client);

            Type("click Confirm", "press PlayerList");
            Commands.Click(entry.gameObject);
            // Holding UiLeft for 0.75 seconds moves the slider down, and the check below accepts a
            // volume from 0.2 to 0.3.
            Type("hold UiLeft 0.75", "wait 1");
            float volume = client.GetComponent<PlayerProximityVoiceChat>().GetLocalVolumeModifier();
            Assert.InRange(volume, 0.2f, 0.3f);
            // The row shows the volume as a truncated percent, so both 0.25 and 0.259 show as
            // "25%".
            Assert.Equal((int)(volume * 100) + "%", entry.transform.Find("Volume Value").GetComponent<TMPro.TMP_Text>().text);
            Assert.InRange(client.GetComponentInChildren<Speaker>().GetComponent<AudioSource>().volume, volume - 0.02f, volume + 0.02f);
        }

        [Fact]
        public void KickRemovesThePlayerWhileTheHostStaysInTheStore()
        {
            HostAndJoin();

            Type("click Confirm", "press PlayerList");
            Commands.Click(EntryOf(ClientPlayer).gameObject);
            Type("click Kick", "wait 3");
            AssertTheHostIsAloneInTheStore();
        }

        [Fact]
        public void WhenTheClientLeavesTheHostStaysInTheStore()
        {
            HostAndJoin();

            _client.Shutdown(); // what the client's menu does on "Main menu"
            Type("wait 3");
            AssertTheHostIsAloneInTheStore();
        }

        private void AssertTheHostIsAloneInTheStore()
        {
            // The host must keep its runner with one active player and stay in its store, without
            // going back to the start screen.
            Assert.True(_client.NetworkRunner == null);
            Assert.Single(HostCore.NetworkRunner.ActivePlayers);
            Assert.Single(Players.GetAllPlayers());
            Assert.True(IsLoaded("Store"));
            Assert.False(IsLoaded("Start Screen"));
        }

        [Fact]
        public void AFullSessionRefusesOneMore()
        {
            HostAndJoin("click Fewer Players", "click Fewer Players");

            // After two Fewer Players clicks, the session is expected to be full with two, so the
            // third runner's task ends with GameIsFull and the host still counts two.
            Task<StartGameResult> third = JoinAsClient(HostCore.NetworkRunner.SessionInfo.Name, out _);
            Assert.Equal(ShutdownReason.GameIsFull, third.Result.ShutdownReason);
            Assert.Equal(2, HostCore.NetworkRunner.ActivePlayers.Count());
        }

        [Fact]
        public void WhenTheHostLeavesBothRunnersStopAndTheHostIsBackAtTheMenu()
        {
            HostAndJoin();

            Type("click Confirm", "press Menu", "click Menu Button - Main Menu");
            // The client runner is already gone right after the Main Menu click, with no wait; the
            // host's move to the start screen gets the following three seconds.
            Assert.True(_client.NetworkRunner == null);
            Type("wait 3");
            Assert.True(IsLoaded("Start Screen"));
            Assert.False(IsLoaded("Store"));
        }
    }
}
