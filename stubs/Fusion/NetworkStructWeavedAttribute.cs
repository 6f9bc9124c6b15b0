// Stand-in for Photon Fusion (outside library): a weaver mark (state size of a struct); it does nothing here.
using System;

namespace Fusion
{
    public class NetworkStructWeavedAttribute : Attribute
    {
        public NetworkStructWeavedAttribute(int wordCount)
        {
        }
    }
}
