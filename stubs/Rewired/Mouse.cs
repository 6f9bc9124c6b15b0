// Stand-in for Rewired (outside library): the mouse; its buttons are the engine stand-in's mouse buttons.
using UnityEngine;

namespace Rewired
{
    public class Mouse : Controller
    {
        public bool GetButtonDown(int button)
        {
            return Input.GetMouseButtonDown(button);
        }

        public override bool GetAnyButtonDown()
        {
            return GetButtonDown(0) || GetButtonDown(1) || GetButtonDown(2);
        }
    }
}
