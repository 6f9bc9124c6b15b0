/*
 * Leaves the start screen when any key is pressed, by fading in the loading screen and swapping
 * scene lists, with separate lists for console platforms. Each frame Update checks that no common
 * scene element is open, that the demo welcome screen is hidden and that a key went down, then
 * starts a short delay. After the delay the blocker is checked again, and only then does DoIt run
 * once and disable the component.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _scripts._by_scene._start_screen._demo_welcome_screen;
using _scripts._tools;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._start_screen
{
    public class PressKeyToStart : MonoBehaviour
    {
        [SerializeField] private List<string> scenesToUnload;
        [SerializeField] private List<string> scenesToLoad;

        [SerializeField] private List<string> scenesToUnloadOnConsole;
        [SerializeField] private List<string> scenesToLoadOnConsole;

        [Inject] private InputService _inputService;
        [Inject] private InteractionBlocker _interactionBlocker;
        [Inject] private DemoWelcomeScreen _demoWelcomeScreen;

        private bool _leftMouseButtonWasPressedThisFrame;
        private bool _waitingForMenu;

        private void Update()
        {
            // The waiting flag keeps a second coroutine from starting while the delay is running.
            if (ShouldProceed() && !_waitingForMenu)
            {
                StartCoroutine(WaitForMenuAfterLeftClick());
            }
        }

        /// <summary>
        /// The 0.3 second wait uses scaled time. If a common scene element became visible
        /// meanwhile, the press is dropped and a new press is needed.
        /// </summary>
        private IEnumerator WaitForMenuAfterLeftClick()
        {
            _waitingForMenu = true;
            yield return new WaitForSeconds(.3f);
            _waitingForMenu = false;
            if (!_interactionBlocker.IsAnyCommonSceneElementVisible())
            {
                DoIt();
            }
        }

        private bool ShouldProceed()
        {
            return !_interactionBlocker.IsAnyCommonSceneElementVisible() &&
                   AnyKeyIsPressed() &&
                   !_waitingForMenu &&
                   _demoWelcomeScreen.IsHidden();
        }

        private void DoIt()
        {
            PlayStartButtonSound();
            // Disabling the component stops Update, so no later press can start a second load.
            DisableScript();
            if (Application.isConsolePlatform)
            {
                LoadingScreen.Instance.FadeInAndUnloadAndLoad(scenesToUnloadOnConsole, scenesToLoadOnConsole);
                return;
            }

            LoadingScreen.Instance.FadeInAndUnloadAndLoad(scenesToUnload, scenesToLoad);
        }

        private bool LeftMouseButtonWasPressedThisFrame()
        {
            return _inputService.Player.controllers.Mouse.GetButtonDown(0);
        }

        private bool AnyKeyIsPressed()
        {
            // A mute switch press never counts as a start press, even if other buttons went down
            // in the same frame.
            if (_inputService.GetButtonDown(RewiredConsts.Action.WasMuteSwitchPressedThisFrame))
            {
                return false;
            }

            // In the editor only the Interact action counts; in builds any button on any of the
            // player's controllers does.
            if (Application.isEditor)
            {
                return _inputService.GetButtonDown(RewiredConsts.Action.Interact);
            }

            return _inputService.Player.controllers.Controllers.Any(c => c.GetAnyButtonDown());
        }

        private void PlayStartButtonSound()
        {
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Start Screen/Start");
        }

        private void DisableScript()
        {
            enabled = false;
        }
    }
}
