// Stand-in for Produktivkeller.SimpleInput (outside library): the kind of device last used. The game
// spells the two kinds in several ways; each spelling is the same value. A Steam controller is its own kind.
namespace Produktivkeller.SimpleInput
{
    public enum InputType
    {
        MouseAndKeyboard = 0,
        KeyboardMouse = MouseAndKeyboard,
        Keyboard = MouseAndKeyboard,
        Mouse = MouseAndKeyboard,
        Controller = 1,
        Gamepad = Controller,
        Joystick = Controller,
        InputDevice = Controller,
        UI = Controller,
        ControllerSteam = 2
    }
}
