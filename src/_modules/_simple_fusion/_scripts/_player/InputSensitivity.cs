/*
 * Provides a global look-sensitivity factor. It comes from the controller speed setting when a
 * gamepad was used last, and from the mouse speed setting otherwise.
 */
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Settings.Common_Settings.Controller_Speed;
using Produktivkeller.SimpleUiKit.Core.Settings.Common_Settings.Mouse_Speed;
using UnityEngine;
using Zenject;

namespace _modules._simple_fusion._scripts._player
{
    public class InputSensitivity : MonoBehaviour
    {
        [Inject] private ControllerSpeed _controllerSpeed;
        [Inject] private MouseSpeed _mouseSpeed;
        [Inject] private InputService _inputService;

        /// <summary>
        /// Set in Awake, so it is null until an instance wakes, and it holds whichever instance
        /// woke last.
        /// </summary>
        public static InputSensitivity Instance { get; private set; }

        protected void Awake()
        {
            Instance = this;
        }

        public float Determine()
        {
            if (_inputService.LastUsedInputType == InputType.Gamepad) return ForController();

            return ForMouse();
        }

        private float ForController()
        {
            // Both settings are divided by 3, so a speed of 3 yields a factor of 1.
            return _controllerSpeed.GetCurrentSpeed() / 3f;
        }

        private float ForMouse()
        {
            return _mouseSpeed.GetCurrentSpeed() / 3f;
        }
    }
}
