/*
 * Runs the splash logo: it hides and locks the cursor and hides the logo effects. It then takes
 * the store path when a platform activity is pending or the editor test flag is on, or goes
 * straight to the next scene when no effects or durations are set. Otherwise it shows the effects
 * after initialOffset for durations[0] seconds before moving on. Escape, E or Enter skips ahead at
 * any time. TransitionToNextScene runs once, fading the loading screen in while it loads the
 * configured scenes, and static helpers record in player prefs whether the ad consent choice was
 * seen.
 */
#region

using System.Collections;
using System.Collections.Generic;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleSaveSystem.Player_Prefs_Wrapper;
using Produktivkeller.SimpleTools.Scriptable_Objects;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Settings.Scriptable_Objects;
using UnityEngine;

#endregion

namespace _modules._splash_screen._scripts._logo
{
    public class LogoExecutor : MonoBehaviour
    {
        private const string PlayerPrefKeyForConsentScreen = "ad-consent-screen-was-seen";

        public List<GameObject> vfxEffects;
        /// <summary>
        /// Only the first entry is read, as the time all effects stay visible together.
        /// </summary>
        public List<float> durations;
        public float initialOffset;

        public string singleSceneNameToLoad;
        public List<string> additiveSceneNamesToLoad;

        public bool testPs5ActivityInEditor;

        private bool _inTransition;

        private void Start()
        {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;

            vfxEffects.ForEach(v => v.SetActive(false)); // Doing it via Prefab does not work, they would be greyed even though they are labeled white

            // && binds tighter than ||, so this reads as the editor test flag in the editor, or a
            // platform activity provider with a pending activity.
            if (testPs5ActivityInEditor && Application.isEditor ||
                Platform.PlatformProvider<Platform.IActivityProvider>.HasPlatformInstance &&
                Platform.PlatformProvider<Platform.IActivityProvider>.PlatformInstance.HasPendingActivity)
            {
                TransitionIntoStore();
                return;
            }

            if (vfxEffects.Count == 0 || durations.Count == 0)
            {
                TransitionToNextScene();
                return;
            }

            StartCoroutine(SameTime());
        }

        private void TransitionIntoStore()
        {
        }

        private void Update()
        {
            // Repeated presses are absorbed by the _inTransition guard.
            if (Input.GetKeyDown(KeyCode.Escape) ||
                Input.GetKeyDown(KeyCode.E) ||
                Input.GetKeyDown(KeyCode.Return) ||
                Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                TransitionToNextScene();
            }
        }

        private IEnumerator SameTime()
        {
            yield return new WaitForSeconds(initialOffset);
            vfxEffects.ForEach(v => v.SetActive(true)); // Doing it via Prefab does not work, they would be greyed even though they are labeled white
            yield return new WaitForSeconds(durations[0]);

            TransitionToNextScene();
        }

        private void TransitionToNextScene()
        {
            if (_inTransition) return;

            _inTransition = true;

            // Loads all AllSettings assets 0.01 s before the fade-in completes; with a 0.5 s fade,
            // that is at 0.49 s.
            StartCoroutine(Coroutines.InvokeAction(() => { ScriptableObjectProvider.GetAll<AllSettings>(); },
                SingletonMonoBehaviour<LoadingScreen>.Instance.GetFadeInDuration() - 0.01f));
            SingletonMonoBehaviour<LoadingScreen>.Instance.FadeInAndLoad(singleSceneNameToLoad, additiveSceneNamesToLoad);
        }

        private bool HasSeenAdConsentChoice()
        {
            // Reports false when prefs are not ready, and only the exact string "true" counts as
            // seen.
            if (!PlayerPrefsGeneric.IsReady()) return false;

            return PlayerPrefsGeneric.GetString(PlayerPrefKeyForConsentScreen) == "true";
        }

        public static void RememberThatAdConsentChoiceWasSeen()
        {
            // Does nothing while prefs are not ready, so the choice is not recorded then.
            if (!PlayerPrefsGeneric.IsReady()) return;

            PlayerPrefsGeneric.SetString(PlayerPrefKeyForConsentScreen, "true");
        }
    }
}
