using Fusion;
using UnityEngine;

namespace _modules._simple_fusion._scripts._input
{
    /// <summary>
    /// The input that a player sends each tick: the movement summed over the tick's frames, the
    /// smoothed look delta and the buttons held in any of those frames (bits of PlayerButtons).
    /// </summary>
    public struct Input : INetworkInput
    {
        public Vector2 MoveDirection;
        public Vector2 LookRotationDelta;
        public NetworkButtons NetworkButtons;
    }
}
