/*
 * One selectable lobby row. It shows a session's number, room name, player count and localized
 * region, and offers a join control that matches the current input type. SessionTable creates each
 * row through the DI container and must call Apply before the row means anything; until then
 * _sessionInfo is null, UpdateText does nothing and CanJoin is false. Invoking a row fades the
 * lobby out and asks ConnectionAttempt to connect as a client to that session's room.
 */
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._matchmaking;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Select;
using Produktivkeller.SimpleUiKit.Responsive_Design;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._connect_screen._lobby
{
    public class SessionTableRow : Selectable, ILocalized, IAdaptToDifferentInputTypes
    {
        [SerializeField] private Button joinButton;
        [SerializeField] private GameObject controllerJoinHint;
        [SerializeField] private TMP_Text index;
        [SerializeField] private TMP_Text room;
        [SerializeField] private TMP_Text playerCount;
        [SerializeField] private TMP_Text region;
        [Inject] private InputService _inputService;
        [Inject] private ControllerIconForJoiningInLobby _controllerIconForJoiningInLobby;
        [Inject] private Lobby _lobby;
        [Inject] private ConnectionAttempt _connectionAttempt;
        private int _index;
        private SessionInfo _sessionInfo;

        /// <summary>
        /// i is the one-based position in the full sorted list, not within the page. It is shown as
        /// "#i".
        /// </summary>
        public void Apply(SessionInfo sessionInfo, int i)
        {
            _index = i;
            _sessionInfo = sessionInfo;
            UpdateText();
            UpdateJoinButtonState();
        }

        internal bool CanJoin()
        {
            if (_sessionInfo == null) return false;
            return _sessionInfo.CanJoin();
        }

        /// <summary>
        /// The row's id follows the room name, so its identity tracks the session. Before Apply it
        /// falls back to the base id.
        /// </summary>
        public override string GetId()
        {
            return _sessionInfo != null ? _sessionInfo.RoomName : base.GetId();
        }

        protected override void OnInvoke()
        {
            _lobby.FadeOutToLeft();
            // This uses _sessionInfo without a check. It relies on Apply having been called first.
            _connectionAttempt.TryToConnectAsClient(_sessionInfo.RoomName);
        }

        public void OnLanguageHasChanged()
        {
            UpdateText();
        }

        /// <summary>
        /// Explicit implementation of ILocalized's gameObject member. It returns this component's
        /// own GameObject.
        /// </summary>
        GameObject ILocalized.gameObject => base.gameObject;

        private void UpdateText()
        {
            if (_sessionInfo == null) return;
            // UpdateText also runs on language changes, which re-resolves the region text in the
            // new language.
            index.text = "#" + _index;
            room.text = _sessionInfo.RoomName;
            // Renders occupancy as, for example, "3 / 8".
            playerCount.text = $"{_sessionInfo.PlayerCount} / {_sessionInfo.MaxPlayers}";
            // The localization key is built from the region value. A region "eu", for example,
            // resolves "multi-player.region.eu".
            region.text = LocalizationService.Instance.ResolveLocalizationKey($"multi-player.region.{_sessionInfo.Region}");
        }

        public void OnInputTypeChanged(InputType inputType)
        {
            UpdateJoinButtonState();
        }

        private void UpdateJoinButtonState()
        {
            // For mouse and keyboard only the button can show, and for controller only the hint.
            // Neither shows when the session cannot be joined or for any other input type.
            joinButton.gameObject.SetActive(_inputService.LastUsedInputType == InputType.MouseAndKeyboard && CanJoin());
            controllerJoinHint.gameObject.SetActive(_inputService.LastUsedInputType == InputType.Controller && CanJoin());
        }
    }
}
