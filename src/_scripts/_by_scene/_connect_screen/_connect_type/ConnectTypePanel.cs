/*
 * Base panel for a chosen connect type. Show fades it in from the left, instantly shows an
 * optional child element and an optional lobby, and then calls the OnShow hook that subclasses
 * override. Back leaves the connect screen through the loading screen.
 */
using _scripts._by_scene._connect_screen._lobby;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Menu;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._connect_screen._connect_type
{
    public class ConnectTypePanel : SimpleUiElement
    {
        [SerializeField] private Lobby lobby;
        [SerializeField] private SimpleUiElement showInstant;
        [Inject] private InputService _inputService;
        [Inject] private MenuCanvas _menuCanvas;

        private void Update()
        {
            // Input counts only when the panel is fully shown and the menu canvas is hidden. This
            // keeps the back action from firing during fades or while a menu is open.
            if (!IsCompletelyVisible() || !_menuCanvas.IsHidden())
            {
                return;
            }

            // Only controller input triggers back here; mouse users go back through other UI.
            if(_inputService.LastUsedInputType == InputType.Controller && _inputService.GetButtonDown(RewiredConsts.Action.MenuCanvasBack))
            {
                Back();
                return;
            }
        }

        public void Show()
        {
            FadeInFromLeft();
            // Both references are optional; Unity's bool conversion skips them when they are
            // unassigned or destroyed.
            if (showInstant)
            {
                showInstant.ShowImmediate();
            }
            if (lobby)
            {
                lobby.Show();
            }
            OnShow();
        }

        public void Back()
        {
            // Unloads the connect screen and networking scenes and loads the connect-or-host
            // screen in their place.
            LoadingScreen.Instance.FadeInAndUnloadAndLoad(new(){"Connect Screen", "Photon Fusion"}, new(){"Connect or Host Screen"});
        }

        protected virtual void OnShow()
        {
        }
    }
}
