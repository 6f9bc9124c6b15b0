/*
 * Connects a Fusion NetworkRunner to the game's player, disconnect and matchmaking code by acting
 * as the runner's callback receiver. The runner is assigned from outside through the internal
 * setter. Most read-only properties dereference it, so they need it set first, while
 * IsInitialized, IsServer, LocalPlayer and Shutdown check it for null. On the server, a join
 * spawns a player object through PlayerManager. A leave despawns the matching object, clears the
 * runner's player-object link and shuts down when the leaver is local. Shutdown and disconnect
 * callbacks forward to DisconnectHandler, and session-list updates are re-published on the Zenject
 * SignalBus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Produktivkeller.SimpleLogging;
using _modules._simple_fusion._scripts._input;
using _modules._simple_fusion._scripts._matchmaking._signal;
using _modules._simple_fusion._scripts._player;
using Fusion;
using Fusion.Sockets;
using UnityEngine;
using Zenject;
using Input = _modules._simple_fusion._scripts._input.Input;

namespace _modules._simple_fusion._scripts._core
{
    public class FusionCore : MonoBehaviour, INetworkRunnerCallbacks
    {
        public int SelfPlayerID => NetworkRunner.LocalPlayer.PlayerId;

        public bool IsInitialized => NetworkRunner != null;

        public bool IsServer
        {
            get { return NetworkRunner != null && NetworkRunner.IsServer; }
        }

        public bool IsLocalPlayerInitialized
        {
            get
            {
                // Both checks exclude a local ref that is not a real player, so a runner that is
                // set but has no joined local player reports false instead of querying a player
                // object.
                if (IsInitialized && NetworkRunner.LocalPlayer.IsRealPlayer && !NetworkRunner.LocalPlayer.IsNone)
                {
                    return NetworkRunner.GetPlayerObject(NetworkRunner.LocalPlayer) != null;
                }

                return false;
            }
        }

        public Player LocalPlayer
        {
            get
            {
                if (!IsInitialized)
                {
                    return null;
                }

                return NetworkRunner.GetPlayerObject(NetworkRunner.LocalPlayer)
                    .GetComponent<Player>();
            }
        }

        public PlayerRef LocalPlayerRef
        {
            get { return NetworkRunner.LocalPlayer; }
        }

        /// <summary>
        /// LINQ First throws InvalidOperationException when no active player has this id, so only
        /// ids of currently active players return a ref.
        /// </summary>
        public PlayerRef GetPlayerRef(uint id)
        {
            return NetworkRunner.ActivePlayers.First(p => p.PlayerId == id);
        }
        
        [Inject] private PlayerManager _playerManager;
        [Inject] private DisconnectHandler _disconnectHandler;
        [Inject] private SignalBus _signalBus;

        public NetworkRunner NetworkRunner { get; internal set; }
        
        public INetworkInput NetworkInput
        {
            get { return _input; }
        }

        private Input _input;

        public void Update()
        {
        }

        public void OnObjectExitAOI(NetworkRunner runner, NetworkObject obj, PlayerRef player)
        {
        }

        public void OnObjectEnterAOI(NetworkRunner runner, NetworkObject obj, PlayerRef player)
        {
        }

        public void OnPlayerJoined(NetworkRunner networkRunner, PlayerRef playerRef)
        {
            SLog.Debug($"On player joined with 'PlayerRef' [{playerRef}].");
            // Only the server spawns player objects; on clients a join is just logged.
            if (!networkRunner.IsServer) return;
            
            _playerManager.SpawnPlayerObject(networkRunner, playerRef);
        }

        public void OnPlayerLeft(NetworkRunner networkRunner, PlayerRef playerRef)
        {
            SLog.Debug($"On player left with 'PlayerRef' [{playerRef}].");

            // The player is matched by input authority rather than by the runner's player-object
            // link, and FirstOrDefault yields null when nothing matches, which the Unity bool
            // check below skips.
            var playerObject = _playerManager.GetAllPlayers().FirstOrDefault(p => p.Object.InputAuthority == playerRef);
            if (playerObject)
            {
                SLog.Debug("De-spawning player object.");
                networkRunner.Despawn(playerObject.Object);
            }

            // The link is cleared even when no object was found, so GetPlayerObject for this ref
            // returns null afterwards.
            networkRunner.SetPlayerObject(playerRef, null);

            // When the ref leaving is the local one, the whole runner is shut down rather than
            // only this player's state being removed.
            if (LocalPlayerRef == playerRef)
            {
                Shutdown();
            }
        }

        public void OnInput(NetworkRunner runner, NetworkInput networkInput)
        {
        }

        public void OnInputMissing(NetworkRunner runner, PlayerRef player, NetworkInput input)
        {
        }

        public void OnShutdown(NetworkRunner runner, ShutdownReason shutdownReason)
        {
            Debug.Log($"Photon Fusion: OnShutdown with reason {shutdownReason}");
            
            // Unity's bool conversion treats an unassigned or destroyed handler as false, so the
            // call is skipped in either case.
            if (_disconnectHandler)
            {
                _disconnectHandler.OnDisconnect();
            }
        }

        public void OnConnectedToServer(NetworkRunner networkRunner)
        {
        }

        public void OnDisconnectedFromServer(NetworkRunner runner, NetDisconnectReason reason)
        {
        }

        public void OnDisconnectedFromServer(NetworkRunner runner)
        {
            Debug.Log("Photon Fusion: OnDisconnectedFromServer");
            _disconnectHandler.OnDisconnect();
        }

        public void OnConnectRequest(NetworkRunner runner, NetworkRunnerCallbackArgs.ConnectRequest request,
            byte[] token)
        {
        }

        public void OnConnectFailed(NetworkRunner runner, NetAddress remoteAddress, NetConnectFailedReason reason)
        {
            Debug.Log($"Photon Fusion: OnConnectFailed with reason {reason}");
        }

        public void OnUserSimulationMessage(NetworkRunner runner, SimulationMessagePtr message)
        {
        }

        public void OnSessionListUpdated(NetworkRunner runner, List<SessionInfo> sessionList)
        {
            // Each Fusion SessionInfo is wrapped in the matchmaking module's own SessionInfo,
            // keeping list order, so subscribers receive only the module's type.
            _signalBus.Fire(new SessionListUpdatedSignal()
            {
                SessionInfos = sessionList
                    .Select(s => new _modules._simple_fusion._scripts._matchmaking.SessionInfo(s))
                    .ToList()
            });
        }

        public void OnCustomAuthenticationResponse(NetworkRunner runner, Dictionary<string, object> data)
        {
        }

        public void OnHostMigration(NetworkRunner runner, HostMigrationToken hostMigrationToken)
        {
        }

        public void OnReliableDataReceived(NetworkRunner runner, PlayerRef player, ReliableKey key, ArraySegment<byte> data)
        {
        }

        public void OnReliableDataProgress(NetworkRunner runner, PlayerRef player, ReliableKey key, float progress)
        {
        }

        public void OnReliableDataReceived(NetworkRunner runner, PlayerRef player, ArraySegment<byte> data)
        {
        }

        public void OnSceneLoadDone(NetworkRunner runner)
        {
        }

        public void OnSceneLoadStart(NetworkRunner runner)
        {
        }

        public void Kick(PlayerRef playerRef)
        {
            Debug.Log($"Kicking player with ID: {playerRef.PlayerId}");

            // Refs that are not real players return after logging and before any network call.
            if (!playerRef.IsRealPlayer) return;

            NetworkRunner.Disconnect(playerRef);
            // Calling OnPlayerLeft directly despawns the kicked player's object and clears its
            // link within this same call.
            OnPlayerLeft(NetworkRunner, playerRef);
        }

        public void Shutdown()
        {
            Debug.Log("Shutting down fusion core.");
            
            // With no runner assigned this only logs.
            if (NetworkRunner != null)
            {
                NetworkRunner.Shutdown();
            }
        }
    }
}
