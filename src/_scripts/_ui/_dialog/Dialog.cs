/*
 * Modal dialog panel: on open it hides the in-game HUD pieces and fades itself and its inner
 * Window in, and on close it reverses all of it. Registration with InteractionBlocker happens
 * lazily on the first Open or Close, so only dialogs that have been opened or closed count toward
 * IsAnyDialogVisible. An optional IDialogCallbacks on the same GameObject is told after each
 * transition.
 */
using _scripts._by_scene._photon_fusion._proximity_voice_chat;
using _scripts._by_scene._store._character_selection;
using _scripts._by_scene._store._end_of_day._end_of_day_hint;
using _scripts._by_scene._store._on_screen_controls;
using _scripts._by_scene._store._quest;
using _scripts._by_scene._store._ui;
using _scripts._tools;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;
using Zenject;

namespace _scripts._ui._dialog
{
    public class Dialog : SimpleUiElement
    {
        [Inject] private OnScreenControls _onScreenControls;
        [Inject] private ProximityVoiceChatUi _proximityVoiceChatUi;
        [Inject] private SpawnNetworkedUiElements _spawnNetworkedUiElements;
        [Inject] private InteractionBlocker _interactionBlocker;
        [Inject] private EndOfDayHint _endOfDayHint;
        [Inject] private QuestProgress _questProgress;
        
        private Window _window;
        private IDialogCallbacks _dialogCallbacks;

        /// <summary>
        /// Guards InitializeIfNecessary so registration and component lookups happen once.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Tracks the last requested state; Open and Close set it unconditionally, and only the
        /// IfOpen/IfClosed variants read it.
        /// </summary>
        private bool _open;

        private void InitializeIfNecessary()
        {
            if (_initialized) return;
            _interactionBlocker.Register(this);
            _window = GetComponentInChildren<Window>();
            _dialogCallbacks = GetComponent<IDialogCallbacks>();
            _initialized = true;
        }
        
        private void OnDestroy()
        {
            // Runs even if never initialized; Unregister ignores a dialog that is not in its list.
            _interactionBlocker.Unregister(this);
        }

        public void Open()
        {
            _open = true;
            _spawnNetworkedUiElements.FadeOutToLeft();
            _onScreenControls.FadeOutToLeft();
            _proximityVoiceChatUi.Hide();
            _endOfDayHint.FadeOutToRight();
            _questProgress.Hide();
            InitializeIfNecessary();
            if (_window)
            {
                // Hiding first restarts the window's fade-in from a hidden state even if it was
                // still visible.
                _window.HideImmediate();
                _window.FadeInFromLeft();
            }
            FadeInFromLeft();
            _dialogCallbacks?.OnOpen();
        }

        public void Close()
        {
            _open = false;
            _spawnNetworkedUiElements.FadeInFromLeft();
            _onScreenControls.FadeInFromLeft();
            _proximityVoiceChatUi.Show();
            _endOfDayHint.FadeInFromRight();
            _questProgress.Show();
            InitializeIfNecessary();
            if (_window)
            {
                _window.FadeOutToLeft();
            }
            FadeOutToLeft();
            _dialogCallbacks?.OnClose();
        }

        public void CloseIfOpen()
        {
            if (!_open) return;
            Close();
        }

        public void OpenIfClosed()
        {
            if (_open) return;
            Open();
        }

    }
}
