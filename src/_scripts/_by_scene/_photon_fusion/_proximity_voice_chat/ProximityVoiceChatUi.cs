/*
 * Shows the proximity voice chat panel with a player count and lets the local player open the
 * player list from it. Store initialization subscribes to join and leave signals, caches the
 * desk's activity and the local player, then fills the text and requests visibility. Visibility
 * combines a flag requested through Show and Hide with the session state. The text is rebuilt on
 * joins, leaves and language changes.
 */
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _modules._simple_fusion._scripts._player._signal;
using _modules._simple_fusion._signals;
using _scripts._by_scene._store._desk;
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._player_list;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using _scripts._tools;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._photon_fusion._proximity_voice_chat
{
    public class ProximityVoiceChatUi : MonoBehaviourInStore, ILocalized
    {
        [SerializeField]
        private bool showForSinglePlayerInMultiplayer;

        [SerializeField]
        private SimpleUiElement simpleUiElement;

        [SerializeField]
        private TMP_Text playerWithCountText;

        [Inject]
        private FusionCore _fusionCore;

        [Inject]
        private SignalBus _signalBus;

        [Inject]
        private InputService _inputService;

        [Inject]
        private InteractionBlocker _interactionBlocker;

        [Inject]
        private PlayerListDialog _playerListDialog;

        [Inject]
        private PlayerManager _playerManager;

        /// <summary>
        /// Visibility requested through Show and Hide. The panel is shown only when both this flag
        /// and the session state allow it.
        /// </summary>
        private bool _shouldBeVisible;

        /// <summary>
        /// While the local player is doing this desk activity, the player-list input is ignored.
        /// </summary>
        private StationaryActivity _stationaryActivity;

        private Player _localPlayer;

        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<PlayerJoinedSignal>(OnPlayerJoined);
            _signalBus.Subscribe<PlayerLeftSignal>(OnPlayerLeft);

            DeskInStore desk = FindObjectOfType<DeskInStore>();
            _stationaryActivity = desk.GetComponent<StationaryActivity>();

            _localPlayer = _playerManager.GetLocalPlayer();
            
            UpdateText();
            Show();
        }

        protected override void OnUpdate()
        {
            // The player-list action is blocked by any of: blocked controls, the local player at
            // the desk or a register, or a partly hidden panel.
            if (_interactionBlocker.AreFirstPersonControlsBlocked())
            {
                return;
            }

            if (LocalPlayerIsUsingPC())
            {
                return;
            }

            if (LocalPlayerIsUsingCashRegister())
            {
                return;
            }

            if (!simpleUiElement.IsCompletelyVisible())
            {
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.PlayerList))
            {
                _playerListDialog.Show();
            }
        }

        private bool LocalPlayerIsUsingCashRegister()
        {
            return CashRegisterInStore.All.Any(
                register =>
                {
                    // Entries of All may be destroyed objects, and a register may lack a
                    // RegisterActivity child; both count as not in use.
                    if (!register)
                    {
                        return false;
                    }

                    RegisterActivity registerActivity = register.GetComponentInChildren<RegisterActivity>();
                    
                    if (!registerActivity)
                    {
                        return false;
                    }
                    
                    return registerActivity.IsBeingDoneByPlayer(_localPlayer);
                });
        }

        private bool LocalPlayerIsUsingPC()
        {
            return _stationaryActivity.IsBeingDoneByPlayer(_localPlayer);
        }

        private void OnPlayerJoined()
        {
            StartCoroutine(Coroutines.InvokeAction(() =>
            {
                UpdateVisibility();
                UpdateText();
            }));
        }

        private void OnPlayerLeft()
        {
            StartCoroutine(Coroutines.InvokeAction(() =>
            {
                UpdateVisibility();
                UpdateText();
            }));
        }

        private void UpdateVisibility()
        {
            // Example: in a shared session with one active player and the flag off, this is false.
            // When a second player joins, the count becomes 2 and this becomes true. Single mode
            // never shows the panel.
            bool shouldBeVisible = _fusionCore.NetworkRunner.GameMode != GameMode.Single && (
                _fusionCore.NetworkRunner.ActivePlayers.Count() > 1 || showForSinglePlayerInMultiplayer
            );

            // Fades in only from hidden, and only when both the request and the session allow it.
            // A shown panel fades out as soon as either condition fails.
            if (simpleUiElement.IsHidden() && _shouldBeVisible && shouldBeVisible)
            {
                simpleUiElement.FadeInFromLeft();
            }

            if (!simpleUiElement.IsHidden() && (!_shouldBeVisible || !shouldBeVisible))
            {
                simpleUiElement.FadeOutToLeft();
            }
        }

        public void Show()
        {
            _shouldBeVisible = true;

            UpdateVisibility();
        }

        public void Hide()
        {
            _shouldBeVisible = false;

            UpdateVisibility();
        }

        public void OnLanguageHasChanged()
        {
            UpdateText();
        }

        private void UpdateText()
        {
            // Both this component and FusionCore must be initialized before the runner is read;
            // until then the text keeps its previous content.
            if (!IsInitialized())
            {
                return;
            }

            if (!_fusionCore.IsInitialized)
            {
                return;
            }

            string text = LocalizationService.Instance.ResolveLocalizationKey("proximity-voice-chat-ui.player-with-count");
            // Fills the localized pattern with the active player count and the session maximum. A
            // null SessionInfo passes null, which string.Format writes as empty text.
            text = string.Format(text, _fusionCore.NetworkRunner.ActivePlayers.Count(), _fusionCore.NetworkRunner.SessionInfo?.MaxPlayers);

            playerWithCountText.text = text;
        }

        GameObject ILocalized.gameObject => gameObject;
    }
}
