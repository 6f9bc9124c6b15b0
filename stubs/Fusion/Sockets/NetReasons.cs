// Stand-in for Photon Fusion's socket layer (outside library): why a connection ended or failed.
namespace Fusion.Sockets
{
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
