// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): a setting with one of several options.
namespace Produktivkeller.SimpleUiKit.Core.Settings.Interface
{
    public interface ISettingsSingleSelectProvider
    {
        string GetId();
        int GetCount();
        int GetInitialIndex();
        string GetLocalizedOption(int index);
        void OnSelectionChanged(int index);
    }
}
