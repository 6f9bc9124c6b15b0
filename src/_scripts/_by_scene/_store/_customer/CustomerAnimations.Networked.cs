using Fusion;

namespace _scripts._by_scene._store._customer
{
    /// <summary>
    /// The walking and running flags that the state authority derives from the customer's speed.
    /// </summary>
    public partial class CustomerAnimations
    {
        [Networked, OnChangedRender(nameof(OnIsWalkingChanged))]
        public bool IsWalking { get; set; }

        [Networked, OnChangedRender(nameof(OnIsRunningChanged))]
        public bool IsRunning { get; set; }
    }
}
