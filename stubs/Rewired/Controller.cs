// Stand-in for Rewired (outside library): a controller; a button of it is down when any action was
// pressed this frame.
using Produktivkeller.SimpleInput;

namespace Rewired
{
    public class Controller
    {
        public virtual bool GetAnyButtonDown()
        {
            return InputService.AnyDown();
        }
    }
}
