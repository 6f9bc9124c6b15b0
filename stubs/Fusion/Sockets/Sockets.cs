// Stand-in for Photon Fusion's socket layer (outside library): the types its runner callbacks name.
namespace Fusion.Sockets
{
    public struct NetAddress
    {
    }

    public enum NetDisconnectReason
    {
        Unknown,
        Requested
    }

    public enum NetConnectFailedReason
    {
        Timeout,
        ServerFull,
        ServerRefused
    }
}
