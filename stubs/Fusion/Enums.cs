// Stand-in for Photon Fusion (outside library): the enums the project's networking code uses.
namespace Fusion
{
    /// <summary>
    /// Fusion's GameMode also has Shared, Server and AutoHostOrClient, missing here.
    /// </summary>
    public enum GameMode
    {
        Single,
        Host,
        Client
    }

    public enum ShutdownReason
    {
        Ok,
        Error,
        GameClosed,
        GameNotFound,
        GameIsFull,
        DisconnectedByPluginLogic
    }

    public enum SessionLobby
    {
        ClientServer
    }

    public enum RpcSources
    {
        All,
        InputAuthority,
        StateAuthority,
        Proxies
    }

    public enum RpcTargets
    {
        All,
        InputAuthority,
        StateAuthority,
        Proxies
    }

    public enum RpcHostMode
    {
        SourceIsServer,
        SourceIsHostPlayer
    }
}
