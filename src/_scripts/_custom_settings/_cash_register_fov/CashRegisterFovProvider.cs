/*
 * Connects CashRegisterFov to a settings slider, forwarding moves to SaveNormalizedFov and showing
 * the result in degrees.
 */
using Produktivkeller.SimpleUiKit.Core.Settings.Interface;
using Produktivkeller.SimpleUiKit.Core.Settings.Scriptable_Objects;
using UnityEngine;
using Zenject;

namespace _scripts._custom_settings._cash_register_fov
{
    public class CashRegisterFovProvider : MonoBehaviour, ISettingsSliderProvider
    {
        [Inject] private CashRegisterFov _cashRegisterFov;

        public void Initialize(SettingsItem settingsItem)
        {
        }

        public void OnValueChanged(float value)
        {
            _cashRegisterFov.SaveNormalizedFov(value);
        }

        public float GetInitialValueBetween0And1()
        {
            return _cashRegisterFov.GetNormalizedFovBetween0And1();
        }

        public string FormatText(float value)
        {
            // Converts to degrees and truncates, so 0.37 becomes 47.4 and shows "47".
            return ((int)_cashRegisterFov.Denormalize(value)).ToString();
        }

        public string GetId()
        {
            return "cash-register-fov";
        }
    }
}
