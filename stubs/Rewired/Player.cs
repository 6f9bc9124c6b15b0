// Stand-in for Rewired (outside library): a player's actions and controllers; actions read the
// SimpleInput replacement's state.
using Produktivkeller.SimpleInput;

namespace Rewired
{
    public class Player
    {
        public readonly ControllerHelper controllers = new ControllerHelper();

        public bool GetButtonDown(int actionId)
        {
            return new InputService().GetButtonDown(actionId);
        }
    }
}
