// Stand-in for Rewired (outside library): what a controller (dis)connection event reports.
using System;

namespace Rewired
{
    public class ControllerStatusChangedEventArgs : EventArgs
    {
    }
}
