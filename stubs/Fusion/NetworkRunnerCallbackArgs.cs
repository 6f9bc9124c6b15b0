// Stand-in for Photon Fusion (outside library): the connect request of a runner callback (never raised here).
namespace Fusion
{
    public static class NetworkRunnerCallbackArgs
    {
        public class ConnectRequest
        {
        }
    }
}
