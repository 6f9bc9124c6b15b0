// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): a setting that is on or off.
namespace Produktivkeller.SimpleUiKit.Core.Settings.Interface
{
    public interface ISettingsToggleProvider
    {
        string GetId();
        bool GetInitialState();
        void OnSelectionChanged(bool value);
    }
}
