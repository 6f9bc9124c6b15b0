// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): a look speed setting from 0 to 6 (3 at first),
// kept in PlayerPrefsGeneric; the slider shows it between 0 and 1.
using Produktivkeller.SimpleSaveSystem.Player_Prefs_Wrapper;
using Produktivkeller.SimpleUiKit.Core.Settings.Interface;
using Produktivkeller.SimpleUiKit.Core.Settings.Scriptable_Objects;
using UnityEngine;

namespace Produktivkeller.SimpleUiKit.Core.Settings.Common_Settings
{
    public abstract class SpeedSetting : MonoBehaviour, ISettingsSliderProvider
    {
        private const float MaximumSpeed = 6f;

        public abstract string GetId();

        public float GetCurrentSpeed()
        {
            return PlayerPrefsGeneric.HasKey(GetId()) ? PlayerPrefsGeneric.GetFloat(GetId()) : MaximumSpeed / 2;
        }

        public void Initialize(SettingsItem settingsItem)
        {
        }

        public float GetInitialValueBetween0And1()
        {
            return GetCurrentSpeed() / MaximumSpeed;
        }

        public string FormatText(float value)
        {
            return (value * MaximumSpeed).ToString("0.0");
        }

        public void OnValueChanged(float value)
        {
            PlayerPrefsGeneric.SetFloat(GetId(), value * MaximumSpeed);
            PlayerPrefsGeneric.Save();
        }
    }
}
