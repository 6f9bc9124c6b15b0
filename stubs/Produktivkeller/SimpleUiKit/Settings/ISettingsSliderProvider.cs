// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): a setting with a value between 0 and 1.
using Produktivkeller.SimpleUiKit.Core.Settings.Scriptable_Objects;

namespace Produktivkeller.SimpleUiKit.Core.Settings.Interface
{
    public interface ISettingsSliderProvider
    {
        string GetId();
        void Initialize(SettingsItem settingsItem);
        float GetInitialValueBetween0And1();
        string FormatText(float value);
        void OnValueChanged(float value);
    }
}
