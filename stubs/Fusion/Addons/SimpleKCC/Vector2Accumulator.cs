// Stand-in for Fusion's SimpleKCC addon (outside library): sums frame deltas (mouse look) until a tick
// consumes them.
using UnityEngine;

namespace Fusion.Addons.SimpleKCC
{
    public struct Vector2Accumulator
    {
        public float SmoothingWindow;

        public Vector2 AccumulatedValue { get; private set; }

        public void Accumulate(Vector2 value) => AccumulatedValue += value;

        /// <summary>Returns what was accumulated since the last tick and starts over.</summary>
        public Vector2 ConsumeTickAligned(NetworkRunner runner)
        {
            var value = AccumulatedValue;
            AccumulatedValue = default;
            return value;
        }
    }
}
