// Stand-in for Photon Fusion (outside library): a fixed-size unmanaged string of at most N characters
// (a length and N 4-byte character slots; longer text is cut to N characters).
using System;

namespace Fusion
{
    public unsafe struct NetworkString<TSize> : IEquatable<NetworkString<TSize>> where TSize : unmanaged
    {
        private int _length;
        private TSize _slots;

        public NetworkString(string value) : this()
        {
            Value = value;
        }

        public static int Capacity => sizeof(TSize) / 4;
        public int Length => _length;

        public string Value
        {
            get
            {
                fixed (TSize* slots = &_slots)
                {
                    var chars = new char[_length];
                    for (var i = 0; i < _length; i++) chars[i] = (char)((uint*)slots)[i];
                    return new string(chars);
                }
            }
            set
            {
                value ??= "";
                _length = Math.Min(value.Length, Capacity);
                fixed (TSize* slots = &_slots)
                {
                    // Each UTF-16 char here fills one 4-byte slot, so a surrogate pair takes two
                    // slots and Length counts chars; Fusion's NetworkString stores UTF-32 code
                    // points, one slot per pair.
                    for (var i = 0; i < Capacity; i++) ((uint*)slots)[i] = i < _length ? value[i] : 0u;
                }
            }
        }

        public string Substring(int startIndex, int length) => Value.Substring(startIndex, length);

        public static implicit operator NetworkString<TSize>(string value) => new NetworkString<TSize>(value);
        public static implicit operator string(NetworkString<TSize> value) => value.Value;

        public bool Equals(NetworkString<TSize> other) => Value == other.Value;
        public bool Equals(string other) => Value == other;
        public override bool Equals(object obj) =>
            obj is NetworkString<TSize> other ? Equals(other) : obj is string text && Equals(text);
        public override int GetHashCode() => Value.GetHashCode();
        public static bool operator ==(NetworkString<TSize> a, NetworkString<TSize> b) => a.Equals(b);
        public static bool operator !=(NetworkString<TSize> a, NetworkString<TSize> b) => !a.Equals(b);
        public override string ToString() => Value;
    }
}
