// Stand-in for Photon Fusion (outside library): a weaver mark; it does nothing here.
using System;

namespace Fusion
{
    public class PreserveInPluginAttribute : Attribute
    {
    }
}
