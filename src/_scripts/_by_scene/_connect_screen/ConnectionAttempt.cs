/*
 * Runs the connect screen's attempt phase for three entry points: quick join, joining a given
 * room, and hosting. Each public method sets a waiting message, hides the pre-attempt UI and
 * starts a coroutine. The coroutine waits half a second, shows this element, then polls the
 * Launcher task once per frame. On success the loading screen swaps scenes. On failure the text is
 * cleared, a localized error follows half a second later, the footer shows its error controls and
 * _canGoBack is set, so Cancel or Back() leaves through the error scene lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using _modules._simple_fusion._scripts._core;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._connect_screen
{
    public class ConnectionAttempt : SimpleUiElement
    {
        /// <summary>
        /// Scene names handed to the loading screen after a successful attempt.
        /// </summary>
        [SerializeField] private List<string> scenesToUnload;
        [SerializeField] private List<string> scenesToLoad;
        /// <summary>
        /// Scene names used by Back() to leave after a failed attempt.
        /// </summary>
        [SerializeField] private List<string> scenesToUnloadOnError;
        [SerializeField] private List<string> scenesToLoadOnError;

        [SerializeField] private TMP_Text feedbackText;

        [Inject] private Launcher _launcher;

        [Inject] private BeforeConnectionAttempt _beforeConnectionAttempt;
        [Inject] private ConnectionAttemptControlsFooter _connectionAttemptControlsFooter;
        [Inject] private ConnectionAttemptTopBar _connectionAttemptTopBar;

        [Inject] private InputService _inputService;
        [InjectOptional] private RoomNumber _roomNumber;
        [InjectOptional] private LetPlayersOnlyJoinWithRoomCode _letPlayersOnlyJoinWithRoomCode;

        /// <summary>
        /// Set only once a failure message is shown, so Cancel does nothing while an attempt runs.
        /// Back() clears it, so repeated Cancel presses trigger a single exit.
        /// </summary>
        private bool _canGoBack;

        void Update()
        {
            if (!_canGoBack) return;

            if (_inputService.GetButtonDown(RewiredConsts.Action.Cancel))
                Back();
        }

        public void Back()
        {
            _canGoBack = false;

            FadeOutToLeft();
            _connectionAttemptTopBar.Hide();
            _connectionAttemptControlsFooter.Hide();

            LoadingScreen.Instance.FadeInAndUnloadAndLoad(scenesToUnloadOnError, scenesToLoadOnError);
        }

        public void TryToQuickJoin()
        {
            feedbackText.text =
                string.Format(
                    LocalizationService.Instance.ResolveLocalizationKey(
                        "connection-attempt.quick-join.trying-to-connect"));
            StartCoroutine(HandleConnectAttemptForQuickJoin());
        }

        private IEnumerator HandleConnectAttemptForQuickJoin()
        {
            yield return new WaitForSeconds(0.5f);
            yield return AppearAsync();

            Task<StartGameResult> joinTask = _launcher.QuickJoin();

            // Polling IsCompleted each frame keeps the coroutine on Unity's main thread instead of
            // awaiting the Task. Result is read only after completion, so reading it does not
            // block.
            while (!joinTask.IsCompleted)
                yield return null;

            if (joinTask.Result.Ok)
            {
                LoadingScreen.Instance.FadeInAndUnloadAndLoad(scenesToUnload, scenesToLoad);
            }
            else
            {
                // Blanking the text for half a second sets the waiting message apart from the
                // error that replaces it.
                feedbackText.text = "";
                yield return new WaitForSeconds(0.5f);

                // GameNotFound gets its own message. Any other reason is passed as the format
                // argument of the generic error text.
                if (joinTask.Result.ShutdownReason == ShutdownReason.GameNotFound)
                {
                    feedbackText.text =
                        string.Format(
                            LocalizationService.Instance.ResolveLocalizationKey("connection-attempt.quick.no-room-found"));
                }

                else
                {
                    feedbackText.text =
                        string.Format(
                            LocalizationService.Instance.ResolveLocalizationKey("connection-attempt.quick.generic-error"),
                            joinTask.Result.ShutdownReason);
                }

                _connectionAttemptControlsFooter.ShowForError();
                _canGoBack = true;
            }
        }

        public void TryToConnectAsClient(string roomNumber = "")
        {
            // A null, empty or whitespace argument falls back to the digits in RoomNumber, so
            // ConnectButton's call with no argument joins the room the player entered.
            if (string.IsNullOrWhiteSpace(roomNumber))
                roomNumber = _roomNumber.GetRoomNumber();

            feedbackText.text =
                string.Format(
                    LocalizationService.Instance.ResolveLocalizationKey("connection-attempt.client.trying-to-connect"),
                    roomNumber);
            _connectionAttemptTopBar.Hide();
            _connectionAttemptControlsFooter.Hide();
            _beforeConnectionAttempt.FadeOutToLeft();
            // Unlike the other two paths, this also fades out the room number selector.
            _roomNumber.FadeOutToLeft();
            StartCoroutine(HandleConnectAttemptForClient(roomNumber));
        }

        private IEnumerator HandleConnectAttemptForClient(string roomNumber)
        {
            yield return new WaitForSeconds(0.5f);
            yield return AppearAsync();

            Task<StartGameResult> joinTask = _launcher.JoinAsClient(roomNumber);
            float startTime = Time.time;

            // Runs until the join has completed and at least 2 seconds have passed since the call.
            // A join done at 0.3 s still waits until 2 s; one done at 3 s proceeds at 3 s.
            while (!joinTask.IsCompleted || Time.time - startTime < 2)
                yield return null;

            if (joinTask.Result.Ok)
            {
                LoadingScreen.Instance.FadeInAndUnloadAndLoad(scenesToUnload, scenesToLoad);
            }
            else
            {
                feedbackText.text = "";
                yield return new WaitForSeconds(0.5f);

                // GameNotFound, GameIsFull and GameClosed each get a message formatted with the
                // room number. Other reasons are formatted into the generic error text instead of
                // the room number.
                if (joinTask.Result.ShutdownReason == ShutdownReason.GameNotFound)
                {
                    feedbackText.text =
                        string.Format(
                            LocalizationService.Instance.ResolveLocalizationKey("connection-attempt.client.no-room-found"),
                            roomNumber);
                }
                else if (joinTask.Result.ShutdownReason == ShutdownReason.GameIsFull)
                {
                    feedbackText.text =
                        string.Format(
                            LocalizationService.Instance.ResolveLocalizationKey("connection-attempt.client.room-is-full"),
                            roomNumber);
                }
                else if (joinTask.Result.ShutdownReason == ShutdownReason.GameClosed)
                {
                    feedbackText.text =
                        string.Format(
                            LocalizationService.Instance
                                .ResolveLocalizationKey("connection-attempt.client.room-is-in-concert"), roomNumber);
                }
                else
                {
                    feedbackText.text =
                        string.Format(
                            LocalizationService.Instance.ResolveLocalizationKey(
                                "connection-attempt.client.generic-error"), joinTask.Result.ShutdownReason);
                }

                _connectionAttemptControlsFooter.ShowForError();
                _canGoBack = true;
            }
        }

        public void TryToHostGame(int maximumPlayerCount)
        {
            feedbackText.text =
                LocalizationService.Instance.ResolveLocalizationKey("connection-attempt.client.trying-to-host");
            _connectionAttemptTopBar.Hide();
            _connectionAttemptControlsFooter.Hide();
            _beforeConnectionAttempt.FadeOutToLeft();
            StartCoroutine(HandleConnectAttemptForHosting(maximumPlayerCount));
        }

        private IEnumerator HandleConnectAttemptForHosting(int maximumPlayerCount)
        {
            yield return new WaitForSeconds(0.5f);
            yield return AppearAsync();

            // Reseeds Unity's random generator from the clock before the room name is drawn.
            UseRandomSeed();

            // The hosted room gets a fresh random name, the requested player cap and the current
            // state of the LetPlayersOnlyJoinWithRoomCode checkbox.
            Task<StartGameResult> hostGame = _launcher.HostGame(GenerateRandomRoomName(), maximumPlayerCount,
                _letPlayersOnlyJoinWithRoomCode.IsChecked());

            while (!hostGame.IsCompleted)
                yield return null;

            if (hostGame.Result.Ok)
            {
                LoadingScreen.Instance.FadeInAndUnloadAndLoad(scenesToUnload, scenesToLoad);
            }
            else
            {
                feedbackText.text = "";
                yield return new WaitForSeconds(0.5f);

                feedbackText.text =
                    string.Format(
                        LocalizationService.Instance.ResolveLocalizationKey("connection-attempt.host.generic-error"),
                        hostGame.Result.ShutdownReason);

                _connectionAttemptControlsFooter.ShowForError();
                _canGoBack = true;
            }
        }

        private string GenerateRandomRoomName()
        {
            string randomRoomNumber = "";

            // Random.Range with int bounds excludes the upper bound, so each of the six draws is a
            // digit 0 to 9. Names run from "000000" to "999999" and keep leading zeros.
            for (var i = 0; i < 6; i++)
                randomRoomNumber += UnityEngine.Random.Range(0, 10);

            return randomRoomNumber;
        }

        private void UseRandomSeed()
        {
            // Ticks is a long, and the cast to int keeps only its low 32 bits as the seed.
            UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
        }
    }
}
