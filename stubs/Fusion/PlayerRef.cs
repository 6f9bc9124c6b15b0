// Stand-in for Photon Fusion (outside library): a player of a session; default is "no player".
using System;

namespace Fusion
{
    public struct PlayerRef : IEquatable<PlayerRef>
    {
        // PlayerId + 1, so that default(PlayerRef) is None.
        private readonly int _raw;

        private PlayerRef(int raw)
        {
            _raw = raw;
        }

        public static PlayerRef None => default;
        public int PlayerId => _raw - 1;
        public bool IsRealPlayer => _raw > 0;
        public bool IsNone => _raw == 0;

        public static PlayerRef FromIndex(int playerId) => new PlayerRef(playerId + 1);

        public bool Equals(PlayerRef other) => _raw == other._raw;
        public override bool Equals(object obj) => obj is PlayerRef other && Equals(other);
        public override int GetHashCode() => _raw;
        public static bool operator ==(PlayerRef a, PlayerRef b) => a._raw == b._raw;
        public static bool operator !=(PlayerRef a, PlayerRef b) => a._raw != b._raw;
        public override string ToString() => IsNone ? "[Player:None]" : $"[Player:{PlayerId}]";
    }
}
