// Stand-in for Photon Fusion (outside library): a session in the in-process session list (there is no
// Photon cloud). It also holds the session's shared state: its runners, players, objects and inputs.
using System.Collections.Generic;
using System.Linq;

namespace Fusion
{
    /// <summary>
    /// Holds a session's listing data and its shared state, such as runners, players, objects and
    /// inputs. Setting IsOpen or IsVisible notifies the lobbies straight away. The session counts
    /// as valid only while the runner's session list contains it.
    /// </summary>
    public class SessionInfo
    {
        private bool _isOpen;
        private bool _isVisible;

        internal SessionInfo(string name, string region, int maxPlayers, bool isOpen, bool isVisible,
            Dictionary<string, SessionProperty> properties)
        {
            Name = name;
            Region = region;
            MaxPlayers = maxPlayers;
            _isOpen = isOpen;
            _isVisible = isVisible;
            Properties = new Dictionary<string, SessionProperty>(properties ?? new Dictionary<string, SessionProperty>());
        }

        public string Name { get; }
        public string Region { get; }
        public int MaxPlayers { get; }
        public int PlayerCount => Players.Count;
        public IReadOnlyDictionary<string, SessionProperty> Properties { get; }
        public bool IsValid => NetworkRunner.Sessions.Contains(this);

        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                _isOpen = value;
                NetworkRunner.NotifyLobbies();
            }
        }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                NetworkRunner.NotifyLobbies();
            }
        }

        internal NetworkRunner Host;
        internal readonly List<NetworkRunner> Runners = new List<NetworkRunner>();
        internal readonly List<PlayerRef> Players = new List<PlayerRef>();
        internal readonly List<NetworkObject> Objects = new List<NetworkObject>();
        internal readonly Dictionary<PlayerRef, NetworkObject> PlayerObjects = new Dictionary<PlayerRef, NetworkObject>();
        internal readonly Dictionary<PlayerRef, object> Inputs = new Dictionary<PlayerRef, object>();

        internal bool InRegion(string region) =>
            string.IsNullOrEmpty(region) || string.IsNullOrEmpty(Region) || Region == region;

        /// <summary>The runner whose local player is this player, if it is in this session.</summary>
        internal NetworkRunner RunnerOf(PlayerRef player) => Runners.FirstOrDefault(r => player.IsRealPlayer && r.LocalPlayer == player);

        public override string ToString() => $"{Name} ({PlayerCount}/{MaxPlayers}, {Region})";
    }
}
