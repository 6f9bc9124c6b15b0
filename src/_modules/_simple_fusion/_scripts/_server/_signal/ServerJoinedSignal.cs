/*
 * Signal carrying the Server that has just spawned and registered.
 */
namespace _modules._simple_fusion._scripts._server._signal
{
    public class ServerJoinedSignal
    {
        public Server Server;
    }
}
