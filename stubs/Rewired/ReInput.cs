// Stand-in for Rewired (outside library): the input system's entry point, as plain state. No device
// is ever connected or disconnected here, so ControllerDisconnectedEvent never fires.
using System;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();

        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public static bool isReady
        {
            get { return true; }
        }
    }
}
