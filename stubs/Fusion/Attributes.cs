// Stand-in for Photon Fusion (outside library): the weaver and inspector attributes. They only mark
// members here; the runner stand-in reads [Networked], [Capacity] and [OnChangedRender] by reflection.
using System;

namespace Fusion
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class NetworkedAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class OnChangedRenderAttribute : Attribute
    {
        public string MethodName { get; }

        public OnChangedRenderAttribute(string methodName)
        {
            MethodName = methodName;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class CapacityAttribute : Attribute
    {
        public int Length { get; }

        public CapacityAttribute(int length)
        {
            Length = length;
        }
    }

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

    public class NetworkBehaviourWeavedAttribute : Attribute
    {
        public NetworkBehaviourWeavedAttribute(int wordCount)
        {
        }
    }

    public class NetworkStructWeavedAttribute : Attribute
    {
        public NetworkStructWeavedAttribute(int wordCount)
        {
        }
    }

    public class EditableAttribute : Attribute
    {
        public EditableAttribute(bool editable = true)
        {
        }
    }

    public class DrawIfAttribute : Attribute
    {
        public DrawIfAttribute(string memberName, object compareValue)
        {
        }
    }

    public class UnitySerializeFieldAttribute : Attribute
    {
    }

    public class WeaverGeneratedAttribute : Attribute
    {
    }

    public class PreserveInPluginAttribute : Attribute
    {
    }
}
