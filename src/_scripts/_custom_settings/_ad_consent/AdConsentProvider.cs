/*
 * Connects AdConsent to the settings toggle: the initial state comes from IsGiven, and each toggle
 * is forwarded to Change, which saves the value and reapplies consent.
 */
using Produktivkeller.SimpleUiKit.Core.Settings.Interface;
using UnityEngine;
using Zenject;

namespace _scripts._custom_settings._ad_consent
{
    public class AdConsentProvider : MonoBehaviour, ISettingsToggleProvider
    {
        [Inject] private AdConsent _adConsent;
        
        public void OnSelectionChanged(bool value)
        {
            _adConsent.Change(value);
        }

        public bool GetInitialState()
        {
            return _adConsent.IsGiven();
        }

        public string GetId()
        {
            return "ad-consent";
        }
    }
}
