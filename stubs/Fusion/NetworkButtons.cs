// Stand-in for Photon Fusion (outside library): a bit set of pressed input buttons.
using System;

namespace Fusion
{
    public struct NetworkButtons : INetworkStruct
    {
        public int Bits { get; private set; }

        public NetworkButtons(int bits)
        {
            Bits = bits;
        }

        public void Set(int button, bool state) => Bits = state ? Bits | (1 << button) : Bits & ~(1 << button);
        public void Set<T>(T button, bool state) where T : struct, Enum => Set(Convert.ToInt32(button), state);
        public bool IsSet(int button) => (Bits & (1 << button)) != 0;
        public bool IsSet<T>(T button) where T : struct, Enum => IsSet(Convert.ToInt32(button));

        /// <summary>Set now but not in the previous buttons.</summary>
        public bool WasPressed(NetworkButtons previous, int button) => IsSet(button) && !previous.IsSet(button);
        public bool WasPressed<T>(NetworkButtons previous, T button) where T : struct, Enum =>
            WasPressed(previous, Convert.ToInt32(button));
    }
}
