// Stand-in for Photon Fusion (outside library): a component the runner ticks. Those on the runner's
// own GameObject get the runner when it starts; those of network objects get it when spawned.
using UnityEngine;

namespace Fusion
{
    public abstract class SimulationBehaviour : MonoBehaviour
    {
        public NetworkRunner Runner { get; internal set; }
        public NetworkObject Object { get; internal set; }

        /// <summary>Called by the runner once per tick.</summary>
        public virtual void FixedUpdateNetwork()
        {
        }

        /// <summary>Called by the runner after each tick.</summary>
        public virtual void Render()
        {
        }
    }
}
