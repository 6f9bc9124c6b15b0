/*
 * Applies a consent value to the Anzu SDK, and is built by Zenject with AnzuLifecycle injected. If
 * an AnzuUnity singleton exists, it is destroyed, consent is set, a new one is created and every
 * active AnimatedTexture is re-enabled. Otherwise consent is set and a first instance is created.
 * In both paths consent is set before the new AnzuUnity component exists, and then AnzuLifecycle
 * is told to reinitialise.
 */
using anzu;
using Produktivkeller.SimpleLogging;
using UnityEngine;
using Zenject;

namespace _scripts._custom_settings._ad_consent
{
    public class GdprUtility
    {
        [Inject] private _by_scene._store._advertisement.AnzuLifecycle _anzuLifecycle;

        public void ChangeConsent(bool hasConsent)
        {
            SLog.Debug($"Changing Anzu consent to [{hasConsent}].");

            // A destroyed singleton reads as false here, so that case takes the first-time path.
            if (AnzuUnity.Instance && AnzuUnity.Instance.gameObject)
            {
                SetGdprConsentAndReInitAnzuSDK(hasConsent);
            }
            else
            {
                // ChangeConsent passes no TCF2 string, so both paths hand null to SetGDPRConsent.
                SetGdprConsentAndInitAnzuSDK(hasConsent);
            }
        }

        private void SetGdprConsentAndInitAnzuSDK(bool hasConsent, string tcf2ConsentString = null)
        {
            SLog.Debug($"Initializing Anzu with consent [{hasConsent}].");
            AnzuCore.SetGDPRConsent(hasConsent, tcf2ConsentString);

            CreateAnzuUnityInstance(hasConsent);
        }

        private void SetGdprConsentAndReInitAnzuSDK(bool hasConsent, string tcf2ConsentString = null)
        {
            SLog.Debug($"Re-initializing Anzu with consent [{hasConsent}].");

            var anzuUnity = AnzuUnity.Instance.gameObject;
            if (anzuUnity == null)
            {
                return;
            }

            // Destroy the singleton.
            Object.DestroyImmediate(anzuUnity);

            // Set the consent.
            AnzuCore.SetGDPRConsent(hasConsent, tcf2ConsentString);

            // Recreate the AnzuUnity singleton.
            CreateAnzuUnityInstance(hasConsent);

            // Reenable the AnimatedTextures.
            var animatedTextures = Object.FindObjectsOfType<AnimatedTexture>();
            // FindObjectsOfType returns only active objects, and each one found is enabled
            // whatever its earlier state.
            foreach (var animatedTexture in animatedTextures)
            {
                animatedTexture.enabled = true;
            }
        }

        private void CreateAnzuUnityInstance(bool hasConsent)
        {
            var anzuUnity = new GameObject("AnzuSDK");
            anzuUnity.AddComponent<AnzuUnity>();
            _anzuLifecycle.ReInitializeAfterGdprConsentChange(hasConsent);
        }
    }
}
