// Stand-in for Photon Fusion (outside library): a weaver mark (state size of a behaviour); it does nothing here.
using System;

namespace Fusion
{
    public class NetworkBehaviourWeavedAttribute : Attribute
    {
        public NetworkBehaviourWeavedAttribute(int wordCount)
        {
        }
    }
}
