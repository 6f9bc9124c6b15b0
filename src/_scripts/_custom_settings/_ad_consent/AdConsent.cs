/*
 * Persists the ad-consent choice as the string "true" or "false" under "ad-consent" and hands the
 * current value to GdprUtility on Start and after each change.
 */
using Produktivkeller.SimpleSaveSystem.Player_Prefs_Wrapper;
using UnityEngine;
using Zenject;

namespace _scripts._custom_settings._ad_consent
{
    public class AdConsent: MonoBehaviour
    {
        private const string PlayerPrefKey = "ad-consent";

        [Inject] private GdprUtility _gdprUtility;

        private void Start()
        {
            _gdprUtility.ChangeConsent(IsGiven());
        }

        /// <summary>
        /// Counts as given when prefs are not ready or no value was saved; any stored string other
        /// than "true" counts as refused.
        /// </summary>
        public bool IsGiven()
        {
            if (!PlayerPrefsGeneric.IsReady())
            {
                return true;
            }

            if (!PlayerPrefsGeneric.HasKey(PlayerPrefKey))
            {
                return true;
            }

            return PlayerPrefsGeneric.GetString(PlayerPrefKey) == "true";
        }

        public void Change(bool value)
        {
            // When prefs are not ready the change is dropped and GdprUtility is not called.
            if (!PlayerPrefsGeneric.IsReady())
            {
                return;
            }
            
            PlayerPrefsGeneric.SetString(PlayerPrefKey, value ? "true" : "false");
            PlayerPrefsGeneric.Save();

            _gdprUtility.ChangeConsent(IsGiven());
        }
    }
}
