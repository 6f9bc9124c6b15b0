/*
 * Starts Fusion sessions for the FusionCore object in host, client, quick-join, single-player and
 * lobby modes. Each start makes sure FusionCore's GameObject carries a NetworkRunner that provides
 * input. It then copies the global Photon app settings and fixes the region from MultiPlayerRegion
 * or the caller. Only a successful StartGame sets one of the three session flags, and Host and
 * Single also spawn the server object through ServerManager. SessionIsRunning and GetPlayerCount
 * report on the starts made so far.
 */
using System.Threading.Tasks;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._server;
using _modules._simple_fusion._scripts._settings._multi_player_region;
using Fusion;
using Fusion.Photon.Realtime;
using UnityEngine;
using Zenject;

namespace _modules._simple_fusion._scripts._core
{
    public class Launcher
    {
        [Inject] private FusionCore _fusionCore;
        [Inject] private ServerManager _serverManager;
        [Inject] private MultiPlayerRegion _multiPlayerRegion;

        private int _playerCount;
        private StartGameResult _startGameResult;

        public bool SinglePlayerHasStarted { get; private set; } = false;
        public bool RoomIsHosted { get; private set; } = false;
        public bool HasConnected { get; private set; } = false;
        public string RoomName { get; private set; }

        public Task<StartGameResult> HostGame(string roomName, int maximumPlayerCount,
            bool letPlayersOnlyJoinWithRoomCode)
        {
            RoomName = roomName;
            return StartGame(GameMode.Host, roomName, maximumPlayerCount, letPlayersOnlyJoinWithRoomCode);
        }

        public void StartSinglePlayer()
        {
            // RoomName gets "-" while StartGame gets null, so no SessionName is set and the player
            // count falls to its default of 1.
            RoomName = "-";
            StartGame(GameMode.Single, null);
        }

        public Task<StartGameResult> JoinAsClient(string roomName)
        {
            RoomName = roomName;
            return StartGame(GameMode.Client, roomName);
        }

        public Task<StartGameResult> QuickJoin()
        {
            // Passes no room name and leaves RoomName as it was, so args.SessionName is never set
            // for a quick join.
            return StartGame(GameMode.Client);
        }

        public async Task<StartGameResult> JoinLobby(string region = "")
        {
            _fusionCore.transform.SetParent(null);

            if (_fusionCore.NetworkRunner == null)
            {
                _fusionCore.NetworkRunner = _fusionCore.gameObject.AddComponent<NetworkRunner>();
                _fusionCore.NetworkRunner.ProvideInput = true;
            }

            var customPhotonAppSettings = PhotonAppSettings.Global.AppSettings.GetCopy();

            // "automatic" and blank regions both map to an empty FixedRegion, the same rule
            // StartGame applies to the stored region; any other string becomes the fixed region.
            if (region == "automatic" || string.IsNullOrWhiteSpace(region))
            {
                customPhotonAppSettings.FixedRegion = "";
            }
            else
            {
                customPhotonAppSettings.FixedRegion = region;
            }

            // Joins the client-server lobby using the region-adjusted copy, so the global settings
            // themselves are never modified.
            return await _fusionCore.NetworkRunner.JoinSessionLobby(SessionLobby.ClientServer, null,
                null, customPhotonAppSettings, false, default, false);
        }

        private async Task<StartGameResult> StartGame(GameMode gameMode, string roomName = "",
            int maximumPlayerCount = 1,
            bool letPlayersOnlyJoinWithRoomCode = false)
        {
            // Kept only for GetPlayerCount; client and single-player starts leave it at the
            // default of 1.
            _playerCount = maximumPlayerCount;

            _fusionCore.transform.SetParent(null);

            if (_fusionCore.NetworkRunner == null)
            {
                // A NetworkRunner component already on the GameObject is reused and assigned,
                // instead of a second one being added.
                if (_fusionCore.TryGetComponent<NetworkRunner>(out var networkRunner))
                {
                    _fusionCore.NetworkRunner = networkRunner;
                    _fusionCore.NetworkRunner.ProvideInput = true;
                }
                else
                {
                    _fusionCore.NetworkRunner = _fusionCore.gameObject.AddComponent<NetworkRunner>();
                    _fusionCore.NetworkRunner.ProvideInput = true;
                }
            }

            var region = _multiPlayerRegion.GetCurrent();
            var customPhotonAppSettings = PhotonAppSettings.Global.AppSettings.GetCopy();

            if (region == "automatic" || string.IsNullOrWhiteSpace(region))
            {
                customPhotonAppSettings.FixedRegion = "";
            }
            else
            {
                customPhotonAppSettings.FixedRegion = region;
            }
            
            // Every session, whatever its mode, carries the "environment" property written by
            // AddEnvironment.
            var customProperties = new System.Collections.Generic.Dictionary<string, SessionProperty>();
            AddEnvironment(customProperties);
            
            // IsVisible is the inverse of the room-code flag, so a host that requires a room code
            // creates a session that is not visible; joins always pass false and thus true here.
            var args = new StartGameArgs
            {
                PlayerCount = _playerCount,
                GameMode = gameMode,
                SceneManager = _fusionCore.gameObject.AddComponent<NetworkSceneManagerDefault>(),
                SessionProperties = customProperties,
                IsVisible = !letPlayersOnlyJoinWithRoomCode,
                CustomPhotonAppSettings = customPhotonAppSettings
            };

            // Null, empty or whitespace names leave SessionName unset.
            if (!string.IsNullOrWhiteSpace(roomName))
            {
                args.SessionName = roomName;
            }

            _startGameResult = await _fusionCore.NetworkRunner.StartGame(args);

            if (!_startGameResult.Ok)
            {
                return _startGameResult;
            }

            // The flags and server spawn follow the awaited start only when the result reports
            // success.
            if (gameMode == GameMode.Single)
            {
                SinglePlayerHasStarted = true;
                
                // Host and Single are the modes where the local runner is the server, so both
                // spawn the server object; Client only records HasConnected.
                _serverManager.SpawnServer();
            }
            else if (gameMode == GameMode.Host)
            {
                RoomIsHosted = true;
                
                _serverManager.SpawnServer();
            }
            else if (gameMode == GameMode.Client)
            {
                HasConnected = true;                
            }

            return _startGameResult;
        }

        private void AddEnvironment(System.Collections.Generic.Dictionary<string, SessionProperty> customProperties)
        {
            // The value is fixed to Production and stored under "environment" as its int value.
            var environment = Environment.Production;
            
            customProperties.Add("environment", (int)environment);
        }

        public int GetPlayerCount()
        {
            return _playerCount;
        }

        public bool SessionIsRunning()
        {
            // True once any start has succeeded; nothing in this class sets the flags back to
            // false.
            return SinglePlayerHasStarted || RoomIsHosted || HasConnected;
        }
    }
}
