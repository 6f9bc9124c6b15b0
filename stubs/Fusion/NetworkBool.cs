// Stand-in for Photon Fusion (outside library): a bool stored as 4 bytes.
using System;

namespace Fusion
{
    public struct NetworkBool : IEquatable<NetworkBool>
    {
        private readonly int _value;

        public NetworkBool(bool value)
        {
            _value = value ? 1 : 0;
        }

        public static implicit operator bool(NetworkBool value) => value._value != 0;
        public static implicit operator NetworkBool(bool value) => new NetworkBool(value);

        public bool Equals(NetworkBool other) => _value == other._value;
        public override bool Equals(object obj) => obj is NetworkBool other && Equals(other);
        public override int GetHashCode() => _value;
        public override string ToString() => (_value != 0).ToString();
    }
}
