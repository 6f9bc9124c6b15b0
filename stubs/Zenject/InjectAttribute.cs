// Stand-in for Zenject (outside library): marks a field, property or method that the container fills.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
        /// <summary>When true, a missing binding leaves the member unset instead of failing.</summary>
        public bool Optional { get; set; }
    }
}
