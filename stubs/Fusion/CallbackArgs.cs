// Stand-in for Photon Fusion (outside library): argument types of runner callbacks that the stand-in
// never raises (connect requests, simulation messages, reliable data, host migration).
namespace Fusion
{
    public static class NetworkRunnerCallbackArgs
    {
        public class ConnectRequest
        {
        }
    }

    public struct SimulationMessagePtr
    {
    }

    public struct ReliableKey
    {
    }
}
