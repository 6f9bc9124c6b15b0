// Stand-in for Photon Fusion (outside library): marks a networked property (a plain property here; the runner reads the mark).
using System;

namespace Fusion
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class NetworkedAttribute : Attribute
    {
    }
}
