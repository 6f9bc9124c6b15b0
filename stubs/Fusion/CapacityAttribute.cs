// Stand-in for Photon Fusion (outside library): the capacity of a networked collection (the runner gives it storage of that size).
using System;

namespace Fusion
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class CapacityAttribute : Attribute
    {
        public int Length { get; }

        public CapacityAttribute(int length)
        {
            Length = length;
        }
    }
}
