// Stand-in for Zenject (outside library): an [Inject] member that stays unset when nothing is bound.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class InjectOptionalAttribute : Attribute
    {
    }
}
