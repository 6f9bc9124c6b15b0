/*
 * Records the player's advertising-consent choice and then leaves the consent scene. Each frame,
 * Update reads the confirm and back actions and routes them to Confirm or Deny, unless the
 * injected blocker reports a common scene element as visible. Confirm and Deny each play their
 * sound and store true or false in the consent setting. Both then call Continue, which marks the
 * choice as seen and asks the loading screen to swap the "Consent" scene for "Start Screen".
 */
using System.Collections.Generic;
using _modules._splash_screen._scripts._logo;
using _scripts._custom_settings._ad_consent;
using _scripts._tools;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._consent
{
    public class RealAdvertisementConsent : MonoBehaviour
    {
        [Inject]
        private InteractionBlocker _interactionBlocker;

        [Inject]
        private _scripts._custom_settings._ad_consent.AdConsent _adConsent;

        [Inject]
        private InputService _inputService;

        /// <summary>
        /// Set once by Continue and never cleared. After the first choice, every further Confirm or
        /// Deny returns early, so the scene swap is requested only once.
        /// </summary>
        private bool _isContinuing;

        private void Update()
        {
            if (_interactionBlocker.IsAnyCommonSceneElementVisible())
            {
                return;
            }

            // Confirm is checked first, so if both actions go down in the same frame the stored
            // choice is true.
            if (_inputService.GetButtonDown(RewiredConsts.Action.SetRoomAction))
            {
                Confirm();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.Back))
            {
                Deny();
            }
        }

        public void Deny()
        {
            if (_isContinuing)
            {
                return;
            }

            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Common/Back Button/Select");
            _adConsent.Change(false);

            Continue();
        }

        public void Confirm()
        {
            if (_isContinuing)
            {
                return;
            }

            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Common/Confirm Button/Select");
            _adConsent.Change(true);

            Continue();
        }

        private void Continue()
        {
            _isContinuing = true;

            LogoExecutor.RememberThatAdConsentChoiceWasSeen();

            LoadingScreen.Instance.FadeInAndUnloadAndLoad(new List<string> { "Consent" }, new List<string> { "Start Screen" });
        }
    }
}
