// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): the in-game menu; closed at start. Its settings
// screens show the values in force when it shows; it closes again on Menu and Back.
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Settings;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using Zenject;

namespace Produktivkeller.SimpleUiKit.Core.Menu
{
    public class MenuCanvas : SimpleUiElement
    {
        [Inject] private InputService _inputService;

        private void Awake()
        {
            HideImmediate();
        }

        private void Update()
        {
            if (IsHidden()) return;
            if (_inputService.GetButtonDown(RewiredConsts.Action.Menu) || _inputService.GetButtonDown(RewiredConsts.Action.Back)) Close();
        }

        public void Show()
        {
            foreach (var settingsScreen in GetComponentsInChildren<SettingsScreen>(true)) settingsScreen.ShowValues();
            FadeInFromLeft();
        }

        public void Close()
        {
            FadeOutToLeft();
        }
    }
}
