/*
 * Opens the pause menu when the platform overlay opens, except when the overlay was triggered by
 * the controller's Create button. Update does three jobs each frame: it fetches Rewired player 0
 * once Rewired is ready, records when Create was last pressed, and registers the overlay callback
 * once an overlay provider exists. OnOverlayOpened then compares the current time with that
 * recorded press time.
 */
using _scripts._by_scene._common._menu;
using Platform;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLogging;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Menu;
using Rewired;
using System;
using UnityEngine;

namespace _porting._scripts._overlay
{
    public class PauseGameWhenOverlayOpens : MonoBehaviour
    {
        /// <summary>
        /// Tracks whether the overlay callback is registered. OnDestroy uses it to unregister only
        /// a callback that was actually registered.
        /// </summary>
        private bool _initialized;
        private float _timeWhenCreateWasPressed;
        private MenuCanvas _menuCanvas;
        private Rewired.Player _player;

        private void Update()
        {
            if (_player == null && ReInput.isReady && ReInput.players != null)
            {
                _player = ReInput.players.GetPlayer(0);
            }
            
            if (_player == null)
            {
                return;
            }
            
            // The press time is recorded on every frame, even after registration, because Update
            // returns early once _initialized is set only after this step.
            if (_player.GetButtonDown(RewiredConsts.Action.Create))
            {
                _timeWhenCreateWasPressed = Time.time;
            }
            
            if (_initialized)
            {
                return;
            }
            
            if (!PlatformProvider<IOverlayProvider>.HasPlatformInstance)
            {
                return;
            }
            
            PlatformProvider<IOverlayProvider>.PlatformInstance.RegisterOverlayCallback(OnOverlayOpened);
            _initialized = true;
        }

        private void OnDestroy()
        {
            if (!_initialized)
            {
                return;
            }
            
            if (!PlatformProvider<IOverlayProvider>.HasPlatformInstance)
            {
                return;
            }
            
            Debug.LogWarning("[PAUSE ON OVERLAY] Unregistered.");
            PlatformProvider<IOverlayProvider>.PlatformInstance.UnregisterOverlayCallback(OnOverlayOpened);
        }

        private void OnOverlayOpened()
        {
            // Overlay also reacts on 'Home', read https://partner.steamgames.com/doc/features/overlay.
            // I don't know, how to deactivate this. So let's check, if the user just pressed the 'Create' button 
            // at the same time when the overlay opened.
            if (Time.time - _timeWhenCreateWasPressed <= 0.5f)
            {
                return;
            }
            
            if (!LoadingScreen.Instance.IsSceneLoaded("Store"))
            {
                return;
            }
            
            if (!_menuCanvas)
            {
                _menuCanvas = FindObjectOfType<MenuCanvas>();
            }
            
            // If the menu is hidden, Show alone opens it. If it is already showing, ShowImmediate
            // follows Show.
            if (_menuCanvas.IsHidden())
            {
                _menuCanvas.Show();
                return;
            }
            
            _menuCanvas.Show();
            _menuCanvas.ShowImmediate();
        }
    }
}
