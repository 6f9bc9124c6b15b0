/*
 * Shows a welcome screen on the start screen in demo builds, with an applause sound, once per run
 * because the seen flag is static; otherwise the screen hides itself at start. While it is fully
 * visible and the loading screen is hidden, an Interact press confirms it. Confirming hides the
 * screen, which lets PressKeyToStart react to keys again.
 */
using _scripts._demo;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;
using Zenject;
using Button = RewiredConsts.Action;

namespace _scripts._by_scene._start_screen._demo_welcome_screen
{
    public class DemoWelcomeScreen : SimpleUiElement
    {
        [Inject] private InputService _inputService;
        private static bool _wasSeenOnce;

        protected override void OnStart()
        {
            if (!_wasSeenOnce && Demo.IsDemo)
            {
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/End of Day/Applause");
                _wasSeenOnce = true;
                ShowImmediate();
            }
            else
            {
                HideImmediate();
            }
        }

        private void Update()
        {
            if (!IsCompletelyVisible())
            {
                return;
            }

            // Input is ignored while the loading screen is still showing, so a press during
            // loading cannot dismiss the screen.
            if (!LoadingScreen.Instance.IsHidden())
            {
                return;
            }

            if (_inputService.GetButtonDown((int)Button.Interact))
            {
                Confirm();
            }
        }

        public void Confirm()
        {
            HideImmediate();
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Start Screen/Demo Welcome Screen/Confirm");
        }
    }
}
