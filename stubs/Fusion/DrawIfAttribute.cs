// Stand-in for Photon Fusion (outside library): an inspector mark (show a field when a member has a value); it does nothing here.
using System;

namespace Fusion
{
    public class DrawIfAttribute : Attribute
    {
        public DrawIfAttribute(string memberName, object compareValue)
        {
        }
    }
}
