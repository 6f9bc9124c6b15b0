// Stand-in for Photon Fusion (outside library): the outcome of StartGame or JoinSessionLobby.
namespace Fusion
{
    public class StartGameResult
    {
        public bool Ok => ShutdownReason == ShutdownReason.Ok;
        public ShutdownReason ShutdownReason { get; }

        public StartGameResult(ShutdownReason shutdownReason)
        {
            ShutdownReason = shutdownReason;
        }

        public override string ToString() => Ok ? "Ok" : ShutdownReason.ToString();
    }
}
