// Stand-in for Photon Fusion (outside library): the key of reliable data in runner callbacks (never raised here).
namespace Fusion
{
    public struct ReliableKey
    {
    }
}
