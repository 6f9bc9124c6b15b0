/*
 * Opens the menu when the Menu button is pressed, but only while both the menu and the loading
 * screen are hidden and no caller has locked opening. The lock is a single flag, so one
 * AllowOpenMenu call undoes any number of DoNotOpenMenu calls.
 */
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Menu;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._menu
{
    public class OpenMenuByKeyWhenAllowed : MonoBehaviour
    {
        [Inject] private MenuCanvas _menuCanvas;
        [Inject] private InputService _inputService;

        private bool _locked;

        private void Update()
        {
            if (!_menuCanvas.IsHidden() || !LoadingScreen.Instance.IsHidden()) return;
            if (_locked) return;
            if (_inputService.GetButtonDown("Menu")) _menuCanvas.Show();
        }

        public void DoNotOpenMenu()
        {
            _locked = true;
        }

        public void AllowOpenMenu()
        {
            _locked = false;
        }

        public bool OpeningMenuIsLocked()
        {
            return _locked;
        }
    }
}
