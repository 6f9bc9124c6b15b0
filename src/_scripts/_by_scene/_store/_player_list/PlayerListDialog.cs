/*
 * Wraps the player list's Dialog component, fetched lazily on first use, and sets its title to
 * localized text filled with the current and maximum player counts. While the dialog is open, the
 * cancel action closes it. The open and close callbacks hide and restore the first-person pointer,
 * unlock the cursor and block the menu key. They save the cursor lock and menu lock from before
 * opening and restore them on close.
 */
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player._signal;
using _modules._simple_fusion._signals;
using _scripts._by_scene._store._menu;
using _scripts._ui._dialog;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._player_list
{
    public class PlayerListDialog : MonoBehaviour, IDialogCallbacks, ILocalized
    {
        private const int UiCancelAction = 74;

        [SerializeField] private TMP_Text title;

        [Inject] private FirstPersonPointer _firstPersonPointer;
        [Inject] private InputService _inputService;
        [Inject] private OpenMenuByKeyWhenAllowed _openMenuByKeyWhenAllowed;
        [Inject] private FusionCore _fusionCore;
        [Inject] private SignalBus _signalBus;

        private Dialog _dialog;
        /// <summary>
        /// Captured in OnOpen and read in OnClose, so closing leaves the cursor and menu lock as
        /// opening found them.
        /// </summary>
        private bool _wasCursorLockedBeforeOpening;
        private bool _openingTheMenuByEscapeWasLocked;

        private void Start()
        {
            _signalBus.Subscribe<PlayerJoinedSignal>(OnPlayerJoined);
            _signalBus.Subscribe<PlayerLeftSignal>(OnPlayerLeft);
        }

        private void OnPlayerJoined()
        {
            UpdateText();
        }

        private void OnPlayerLeft()
        {
            UpdateText();
        }

        private void Update()
        {
            InitializeIfNecessary();
            if (_dialog.IsHidden())
            {
                return;
            }

            if (_inputService.GetButtonDown(UiCancelAction))
            {
                Close();
            }
        }

        public void Show()
        {
            InitializeIfNecessary();
            UpdateText();
            _dialog.Open();
            _openMenuByKeyWhenAllowed.DoNotOpenMenu();
        }

        /// <summary>
        /// Update, Show and Close all call this first because any of them can run before the Dialog
        /// has been fetched.
        /// </summary>
        private void InitializeIfNecessary()
        {
            if (_dialog)
            {
                return;
            }

            _dialog = GetComponent<Dialog>();
        }

        public void Close()
        {
            InitializeIfNecessary();
            if (_dialog.IsHidden())
            {
                return;
            }

            _dialog.Close();
        }

        public void OnOpen()
        {
            _firstPersonPointer.gameObject.SetActive(false);
            _wasCursorLockedBeforeOpening = _inputService.IsCursorLocked();
            _openingTheMenuByEscapeWasLocked = _openMenuByKeyWhenAllowed.OpeningMenuIsLocked();
            // Recorded before this call so that OnClose can tell whether the menu was already
            // locked.
            _openMenuByKeyWhenAllowed.DoNotOpenMenu();
            _inputService.Unlock();
        }

        public void OnClose()
        {
            _firstPersonPointer.gameObject.SetActive(true);
            if (_wasCursorLockedBeforeOpening)
            {
                _inputService.Lock();
            }
            else
            {
                _inputService.Unlock();
            }

            // Menu permission is restored through a zero-delay coroutine rather than inside
            // OnClose itself.
            StartCoroutine(Coroutines.InvokeAction(() =>
            {
                if (_openingTheMenuByEscapeWasLocked)
                {
                    _openMenuByKeyWhenAllowed.DoNotOpenMenu();
                }
                else
                {
                    _openMenuByKeyWhenAllowed.AllowOpenMenu();
                }
            }, 0.0f));
        }

        private void UpdateText()
        {
            // Before the network runner is ready there are no counts, so the title is left
            // unchanged.
            if (!_fusionCore.IsInitialized)
            {
                return;
            }

            FusionCore fusionCore = _fusionCore;
            string rawText = SingletonMonoBehaviour<LocalizationService>.Instance.ResolveLocalizationKey("player-list-dialog.title");
            string playerCount = fusionCore.NetworkRunner.ActivePlayers.Count().ToString();
            string maximumPlayerCount = fusionCore.NetworkRunner.SessionInfo?.MaxPlayers.ToString();
            // The localized title takes {0} as the active player count and {1} as the session
            // maximum, for example "3" and "4"; with no session info the maximum is null and
            // string.Format puts an empty string there.
            string finalText = string.Format(rawText, playerCount, maximumPlayerCount);
            title.text = finalText;
        }

        public void OnLanguageHasChanged()
        {
            UpdateText();
        }

        public bool IsVisible()
        {
            // Requires the dialog to be fetched already, which Update does every frame.
            return _dialog.IsCompletelyVisible();
        }
    }
}
