// Stand-in for Photon Fusion (outside library): marks an RPC; with no weaver the method body simply runs when called.
using System;

namespace Fusion
{
    [AttributeUsage(AttributeTargets.Method)]
    public class RpcAttribute : Attribute
    {
        public RpcSources Sources { get; }
        public RpcTargets Targets { get; }
        public bool InvokeLocal { get; set; } = true;
        public RpcHostMode HostMode { get; set; }

        public RpcAttribute(RpcSources sources = RpcSources.All, RpcTargets targets = RpcTargets.All)
        {
            Sources = sources;
            Targets = targets;
        }
    }
}
