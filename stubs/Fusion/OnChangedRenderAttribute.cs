// Stand-in for Photon Fusion (outside library): names the method that the runner calls after a tick in which the property changed.
using System;

namespace Fusion
{
    [AttributeUsage(AttributeTargets.Property)]
    public class OnChangedRenderAttribute : Attribute
    {
        public string MethodName { get; }

        public OnChangedRenderAttribute(string methodName)
        {
            MethodName = methodName;
        }
    }
}
