// Stand-in for Photon Fusion (outside library): the capacity markers of NetworkString<_N>; each holds
// N 4-byte slots, so NetworkString<_N> takes 4 + 4·N bytes as the project's explicit layouts expect.
namespace Fusion
{
    public unsafe struct _4 { private fixed uint _slots[4]; }
    public unsafe struct _8 { private fixed uint _slots[8]; }
    public unsafe struct _32 { private fixed uint _slots[32]; }
    public unsafe struct _64 { private fixed uint _slots[64]; }
    public unsafe struct _128 { private fixed uint _slots[128]; }
}
