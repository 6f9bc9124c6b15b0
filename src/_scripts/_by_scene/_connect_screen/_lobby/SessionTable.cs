/*
 * Shows lobby sessions in pages of five rows, navigated by mouse buttons or controller input.
 * Refresh keeps only Production sessions and puts sessions with free slots first. It then computes
 * the page count and shows page 0. ShowPage rebuilds the row objects through the DI container and
 * defers row selection through a coroutine. While enabled, a coroutine re-runs Refresh every
 * second as long as no rows are shown. Page navigation wraps in both directions, and controller up
 * or down on a page's first or last row crosses to the neighbouring page.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._matchmaking;
using _scripts._pages;
using ModestTree;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleTools.Transform_Handling;
using Produktivkeller.SimpleUiKit.Core.Menu;
using Produktivkeller.SimpleUiKit.Core.Select;
using Produktivkeller.SimpleUiKit.Responsive_Design;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._connect_screen._lobby
{
    public class SessionTable : SingleSelect, IAdaptToDifferentInputTypes
    {
        [SerializeField] private TMP_Text noGameFoundHint;
        [SerializeField] private GameObject rowPrefab;
        [SerializeField] private Pages pages;
        [SerializeField] private List<Button> leftAndRightButton;
        [SerializeField] private List<GameObject> cursorHints;
        [Inject] private Lobby _lobby;
        [Inject] private DiContainer _diContainer;
        [Inject] private MenuCanvas _menuCanvas;
        [Inject] private InputService _inputService;
        /// <summary>
        /// Set only when Refresh finds matching sessions and null before that, which is why the
        /// button and hint checks use ?. on it.
        /// </summary>
        private List<SessionInfo> _sessionInfos;

        /// <summary>
        /// This is the zero-based page index. After any navigation it stays within 0 to _pageCount
        /// - 1.
        /// </summary>
        private int _currentPage;
        private int _pageCount;

        /// <summary>
        /// The first fill is silent. Refresh with sound is kept for explicit user requests.
        /// </summary>
        private void OnEnable()
        {
            Refresh(false);
            StartCoroutine(RefreshEverySecondIfTableIsEmpty());
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        private IEnumerator RefreshEverySecondIfTableIsEmpty()
        {
            while (true)
            {
                yield return new WaitForSeconds(1);
                // No children means the last refresh showed no rows, so it retries until sessions
                // appear. OnDisable's StopAllCoroutines ends this loop, along with any pending
                // selection from ShowPage.
                if (transform.childCount == 0)
                {
                    Refresh(false);
                }
            }
        }

        public void Refresh(bool withSound = true)
        {
            if (withSound)
            {
                SoundAccess.GetInstance().PlayOneShot2D(
                    "/SFX/Connect Screen/Lobby/Room Selection/Refresh");
            }

            // !_lobby uses Unity's null check. This branch clears the rows, shows the hint and
            // creates zero page markers. It returns before ShowPage, so nothing gets selected.
            if (!_lobby || _lobby.GetSessionInfos().Where(EnvironmentMatches).IsEmpty())
            {
                transform.DeleteAllChildren();
                noGameFoundHint.gameObject.SetActive(true);
                _pageCount = 0;
                pages.Create(0);
                UpdateButtonState();
                UpdateCursorHintState();
                return;
            }

            noGameFoundHint.gameObject.SetActive(false);
            // OrderByDescending is a stable sort. Joinable sessions with free slots, priority 1,
            // come first, and sessions of equal priority keep the lobby's order.
            _sessionInfos = _lobby
                .GetSessionInfos()
                .Where(EnvironmentMatches)
                .OrderByDescending(CalculatePriority)
                .ToList();

            // Float division rounds partial pages up. For example, 11 sessions give 11 / 5f = 2.2,
            // which becomes 3 pages; integer division would give 2.
            _pageCount = Mathf.CeilToInt(_sessionInfos.Count / 5f);

            pages.Create(_pageCount);
            _currentPage = 0;
            ShowPage(_currentPage);
            UpdateButtonState();
            UpdateCursorHintState();
        }

        /// <summary>
        /// Returns 1 only when the session can be joined and still has at least one free slot. Full
        /// or unjoinable sessions get 0.
        /// </summary>
        private int CalculatePriority(SessionInfo disasterBandSessionInfo)
        {
            if (!disasterBandSessionInfo.CanJoin())
            {
                return 0;
            }

            if (disasterBandSessionInfo.MaxPlayers - disasterBandSessionInfo.PlayerCount > 0)
            {
                return 1;
            }

            return 0;
        }

        private bool EnvironmentMatches(SessionInfo sessionInfo)
        {
            return sessionInfo.Environment == Environment.Production;
        }

        private void ShowPage(int index, int selectAtIndex = 0)
        {
            transform.DeleteAllChildren();
            // Page index covers sessions 5*index up to 5*index + 4, cut off at the list's end.
            // With 11 sessions, page 2 shows only i = 10, labelled #11 because Apply receives i +
            // 1.
            for (var i = index * 5; i < 5 * (index + 1); i++)
            {
                if (i >= _sessionInfos.Count) break;
                _diContainer.InstantiatePrefabForComponent<SessionTableRow>(rowPrefab, transform)
                    .Apply(_sessionInfos[i], i + 1);
            }

            pages.Select(index);
            _currentPage = index;
            // selectAtIndex counts rows within the new page. The old selection is cleared first so
            // only the new row ends up selected.
            StartCoroutine(Coroutines.InvokeAction(() =>
            {
                DeselectAll();
                Select(selectAtIndex, true);
            }));
        }

        public void PreviousPage()
        {
            _currentPage--;
            if (_currentPage < 0)
            {
                // Stepping back from the first page wraps to the last one.
                _currentPage = _pageCount - 1;
            }

            // Going back asks for row index 3 on the new page, whereas NextPage selects row 0.
            ShowPage(_currentPage, 3);
        }

        public void NextPage()
        {
            _currentPage++;
            // Stepping forward from the last page wraps to page 0.
            if (_currentPage > _pageCount - 1)
            {
                _currentPage = 0;
            }

            ShowPage(_currentPage);
        }

        private void Update()
        {
            // Input counts only when the lobby is fully shown and no menu is open.
            if (!_lobby.IsCompletelyVisible() || !_menuCanvas.IsHidden())
            {
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.ConnectScreenLobbyRefresh))
            {
                Refresh();
            }

            else if (_inputService.GetButtonDown(RewiredConsts.Action.ConnectScreenDisasterBandDown))
            {
                // The current page's last row index is min(5, sessions left from this page) - 1.
                // With 7 sessions on page 1, that is min(5, 2) - 1 = 1, so pressing down on row 1
                // moves on to the next page, wrapping to page 0.
                if (_pageCount > 1 && GetActiveIndex() >= Mathf.Min(5, _sessionInfos.Count - _currentPage * 5) - 1)
                {
                    NextPage();
                    return;
                }

                SelectNext();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.ConnectScreenDisasterBandUp))
            {
                // Up on the first row moves to the previous page when there is more than one page.
                // Otherwise it moves the selection up within the page.
                if (_pageCount > 1 && GetActiveIndex() <= 0)
                {
                    PreviousPage();
                    return;
                }

                SelectPrevious();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.PagesNext) && _pageCount > 1)
            {
                NextPage();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.PagesPrevious) && _pageCount > 1)
            {
                PreviousPage();
            }
        }

        private void UpdateButtonState()
        {
            foreach (var button in leftAndRightButton)
            {
                // Page arrows appear only for mouse and keyboard and only when there are more than
                // five sessions, meaning more than one page.
                button.gameObject.SetActive(
                    _inputService.LastUsedInputType == InputType.MouseAndKeyboard &&
                    _sessionInfos?.Count > 5);
            }
        }

        private void UpdateCursorHintState()
        {
            foreach (var o in cursorHints)
            {
                // Controller page hints follow the same more-than-five rule as the arrows, but
                // only show for controller input.
                o.gameObject.SetActive(
                    _inputService.LastUsedInputType == InputType.Controller &&
                    _sessionInfos?.Count > 5);
            }
        }

        /// <summary>
        /// Called when the input type switches, so arrows and controller hints swap at once.
        /// </summary>
        public void OnInputTypeChanged(InputType inputType)
        {
            UpdateButtonState();
            UpdateCursorHintState();
        }
    }
}
