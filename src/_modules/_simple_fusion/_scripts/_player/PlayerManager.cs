/*
 * Spawns networked player objects and keeps a PlayerRef-to-Player map that is filled through
 * Register and Unregister. Other code reads the map to find a player by ref, the local player or
 * all players. The map is created in Start, so registration relies on Start having run.
 */
using System.Collections.Generic;
using System.Linq;
using Fusion;
using Produktivkeller.SimpleLogging;
using UnityEngine;
using Zenject;
using _modules._simple_fusion._scripts._core;

namespace _modules._simple_fusion._scripts._player
{
    public class PlayerManager : MonoBehaviour
    {
        [SerializeField] private NetworkPrefabRef playerPrefab;

        [Inject] private Launcher _launcher;
        [Inject] private FusionCore _fusionCore;

        private Dictionary<PlayerRef, Player> _players;

        private void Start()
        {
            _players = new Dictionary<PlayerRef, Player>();
        }

        public void SpawnPlayerObject(NetworkRunner networkRunner, PlayerRef playerRef)
        {
            SLog.Debug($"Spawning a new player object for 'PlayerRef' {playerRef}.");

            NetworkObject playerNetworkObject = networkRunner.Spawn(playerPrefab, position: Vector3.zero, rotation: Quaternion.identity, playerRef, (n, o) =>
            {
                // Runs before the object is spawned, so IsHost is already set when the object
                // appears. With a player count of 3, it is true only for PlayerId 2.
                o.GetComponent<Player>().IsHost = _launcher.GetPlayerCount() - 1 == playerRef.PlayerId;
            });

            networkRunner.SetPlayerObject(playerRef, playerNetworkObject);
        }

        /// <summary>
        /// Keyed by input authority; Dictionary.Add throws if that ref is already registered.
        /// </summary>
        public void Register(Player player) => _players.Add(player.Object.InputAuthority, player);
        public void Unregister(Player player)
        {
            // Searches by value, and if the player is absent, FirstOrDefault yields the default
            // key.
            PlayerRef playerRef = _players.FirstOrDefault(x => x.Value == player).Key;
            _players.Remove(playerRef);
        }

        public Player Get(PlayerRef playerRef) => _players.ContainsKey(playerRef) ? _players[playerRef] : null;
        public List<PlayerRef> GetAllPlayerRefs() => _players.Keys.ToList();

        public Player GetLocalPlayer()
        {
            if (!_players.ContainsKey(_fusionCore.LocalPlayerRef))
                return null;

            return _players[_fusionCore.LocalPlayerRef];
        }

        public List<Player> GetAllPlayers()
        {
            if (_players is null)
                return new List<Player>();

            return _players.Values.ToList();
        }
    }
}
