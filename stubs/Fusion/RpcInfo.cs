// Stand-in for Photon Fusion (outside library): who sent an RPC. There is no weaver, so an [Rpc] body
// runs directly on the call and gets default(RpcInfo): its Source is then the process's own player
// (the local player of the first session's host runner).
namespace Fusion
{
    public struct RpcInfo
    {
        private PlayerRef _source;

        public RpcInfo(PlayerRef source)
        {
            _source = source;
        }

        public PlayerRef Source => _source.IsRealPlayer ? _source : NetworkRunner.DefaultRpcSource;
    }
}
