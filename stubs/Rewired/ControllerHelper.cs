// Stand-in for Rewired (outside library): a player's controllers: the keyboard and the mouse.
using System.Collections.Generic;

namespace Rewired
{
    public class ControllerHelper
    {
        public readonly Mouse Mouse = new Mouse();
        private readonly Controller _keyboard = new Controller();

        public IEnumerable<Controller> Controllers
        {
            get { return new[] { _keyboard, Mouse }; }
        }
    }
}
