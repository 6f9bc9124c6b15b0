/*
 * Connects CashRegisterCameraSpeed to a settings slider: the initial position is the stored
 * normalized value, and moves are saved unchanged.
 */
using Produktivkeller.SimpleUiKit.Core.Settings.Interface;
using Produktivkeller.SimpleUiKit.Core.Settings.Scriptable_Objects;
using UnityEngine;
using Zenject;

namespace _scripts._custom_settings._cash_register_camera_speed
{
    public class CashRegisterCameraSpeedProvider : MonoBehaviour, ISettingsSliderProvider
    {
        [Inject] private CashRegisterCameraSpeed cashRegisterCameraSpeed;

        /// <summary>
        /// Shows the slider position, not the speed factor. 0.5 gives "50%", and 0.337 is truncated
        /// to "33%".
        /// </summary>
        public string FormatText(float value)
        {
            return ((int)(value * 100)).ToString() + "%";
        }

        public string GetId()
        {
            return "cash-register-camera-speed";
        }

        public float GetInitialValueBetween0And1()
        {
            return cashRegisterCameraSpeed.GetCurrentSpeedNormalized();
        }

        /// <summary>
        /// Needs no setup, because all values are read from CashRegisterCameraSpeed on demand.
        /// </summary>
        public void Initialize(SettingsItem settingsItem)
        {
        }

        public void OnValueChanged(float value)
        {
            cashRegisterCameraSpeed.ChangeTo(value);
        }
    }
}
