/*
 * Lobby panel that joins the matchmaking lobby when shown and keeps the latest session list for
 * GetSessionInfos. The list normally arrives as SessionListUpdatedSignal on the injected signal
 * bus. With mockResultsForTesting set, the subscription is skipped, and after the lobby join the
 * same handler gets 23 random sessions, then fresh ones every 2 seconds. The table stays hidden
 * until the join succeeds; on failure the text shows an error with the shutdown reason.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._matchmaking;
using _modules._simple_fusion._scripts._matchmaking._signal;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._connect_screen._lobby
{
    public class Lobby : SimpleUiElement
    {
        [SerializeField] private TMP_Text text;
        [SerializeField] private Transform table;
        [SerializeField] private bool mockResultsForTesting;

        [Inject] private Launcher _launcher;
        [Inject] private SignalBus _signalBus;

        private List<SessionInfo> _sessionInfos;

        protected override void OnStart()
        {
            table.gameObject.SetActive(false);
            
            if(!mockResultsForTesting)
                _signalBus.Subscribe<SessionListUpdatedSignal>(OnSessionListUpdated);
        }

        private IEnumerator ChangeSessionListEveryFewSeconds()
        {
            // Loops until the coroutine is stopped, for example by disabling the object.
            while (true)
            {
                yield return new WaitForSeconds(2);

                MockSessionList();
            }
        }
        
        private void MockResultsForTesting(SessionListUpdatedSignal sessionListUpdatedSignal)
        {
            List<SessionInfo> sessionInfos = new List<SessionInfo>();

            for (int i = 0; i < 23; i++)
                sessionInfos.Add(SessionInfo.RandomMock());

            sessionListUpdatedSignal.SessionInfos = sessionInfos;
        }

        private void OnSessionListUpdated(SessionListUpdatedSignal sessionListUpdatedSignal)
        {
            _sessionInfos = sessionListUpdatedSignal.SessionInfos;
        }

        public List<SessionInfo> GetSessionInfos()
        {
            // Before any list arrives this returns a new empty list, so callers need no null
            // check.
            return _sessionInfos ?? new List<SessionInfo>();
        }

        /// <summary>
        /// async void, so callers cannot await it. Hiding the table and setting the loading text
        /// happen at once, and the rest runs after JoinLobby finishes.
        /// </summary>
        public async void Show()
        {
            table.gameObject.SetActive(false);
            FadeInFromLeft();

            text.text = LocalizationService.Instance.ResolveLocalizationKey("connect-screen.game-list.feedback.loading");

            var result = await _launcher.JoinLobby();
            
            // Mock data is applied whether or not the join succeeded.
            if (mockResultsForTesting)
            {
                MockSessionList();
                StartCoroutine(ChangeSessionListEveryFewSeconds());
            }

            if (result.Ok)
            {
                // Unity's overloaded bool check is false for a destroyed object, which matters
                // because the panel may be destroyed during the await.
                if (table && table.gameObject)
                    table.gameObject.SetActive(true);

                text.text = "";
            }
            else
                text.text = string.Format(
                    LocalizationService.Instance.ResolveLocalizationKey("connect-screen.game-list.feedback.error"),
                    result.ShutdownReason);
        }

        private void MockSessionList()
        {
            var sessionListUpdatedSignal = new SessionListUpdatedSignal();

            MockResultsForTesting(sessionListUpdatedSignal);
            OnSessionListUpdated(sessionListUpdatedSignal);
        }
    }
}
