// Stand-in for Photon Fusion's socket layer (outside library): a remote address in runner callbacks.
namespace Fusion.Sockets
{
    public struct NetAddress
    {
    }
}
