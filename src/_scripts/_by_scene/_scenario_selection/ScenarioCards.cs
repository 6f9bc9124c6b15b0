/*
 * Shows scenarios as a paged, single-select list of cards. Apply stores the list, computes the
 * page count, builds page indicators and renders the first page. RefreshPage destroys the current
 * cards, creates one card per scenario on the current page through the DI container, then rescans
 * selectables inside a coroutine and selects the first or last card. Update turns input into
 * navigation, with up and down moving within a page and spilling into the neighbouring page at its
 * edges, and left and right flipping pages with wrap-around. Apply must run before navigation,
 * since it sets _scenarios.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLogging;
using Produktivkeller.SimpleTools.Transform_Handling;
using Produktivkeller.SimpleUiKit.Core.Select;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._scenario_selection
{
    public class ScenarioCards : SingleSelect
    {
        /// <summary>
        /// Must be positive, since the page count and the index range of each page are computed
        /// from it.
        /// </summary>
        [SerializeField] private int elementsPerPage;
        /// <summary>
        /// Upper bound on pages; scenarios beyond maximumPageCount times elementsPerPage are never
        /// shown.
        /// </summary>
        [SerializeField] private int maximumPageCount;
        [SerializeField] private ScenarioCard scenarioCardPrefab;
        [SerializeField] private _pages.Pages pages;
        [SerializeField] private GameObject onlyActiveForMultiplePages;
        
        [Inject] private DiContainer _diContainer;
        [Inject] private ScenarioSelectionAfterLoading _scenarioSelectionAfterLoading;
        [Inject] private _tools.InteractionBlocker _interactionBlocker;
        [Inject] private InputService _inputService;

        private int _pageCount;
        private int _currentPage;
        
        private List<Scenario> _scenarios;

        private void Update()
        {
            // Navigation is ignored while a common scene element is visible or while the loaded
            // panel is still fading in.
            if (_interactionBlocker.IsAnyCommonSceneElementVisible()) return;
            if (!_scenarioSelectionAfterLoading.IsCompletelyVisible()) return;
            
            if (_inputService.GetButtonDown(RewiredConsts.Action.NavigateDown))
            {
                SelectNextWithPotentialPageChange();
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.NavigateUp))
            {
                SelectPreviousWithPotentialPageChange();
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.NavigateRight))
            {
                NextPage();
                return;
            }
            
            if (_inputService.GetButtonDown(RewiredConsts.Action.NavigateLeft))
            {
                PreviousPage();
                return;
            }
            
            if (_inputService.GetButtonDown(RewiredConsts.Action.Submit))
            {
                GetCurrent()?.Invoke();
                return;
            }
        }

        // -- Public API --
        
        public void Apply(List<Scenario> scenarios)
        {
            // Unity's object check is false once this component's game object is destroyed, such
            // as when an awaited load completes afterwards.
            if (!gameObject) return;
            
            _scenarios = scenarios;

            // Seven scenarios at three per page give ceil(2.33) = 3 pages; zero scenarios give 0,
            // which is clamped up to one empty page.
            _pageCount = Mathf.Clamp(Mathf.CeilToInt(scenarios.Count / (float)elementsPerPage), 1, maximumPageCount);
            
            pages.Create(_pageCount);
            pages.Select(0);
            _currentPage = 0;
            
            RefreshPage(true);
            // The indicator object is only active when there is more than one page.
            onlyActiveForMultiplePages.SetActive(_pageCount > 1);
        }

        public void SelectNextWithPotentialPageChange()
        {
            // On the last card the move goes to the next page instead; with a single page NextPage
            // returns at once, so selection stays put.
            if(GetActiveIndex() >= GetCount() - 1)
            {
                NextPage();
                return;
            }
            
            SelectNext();
        }

        public void SelectPreviousWithPotentialPageChange()
        {
            if(GetActiveIndex() <= 0)
            {
                // Passing true makes the previous page open with its last card selected, so moving
                // up continues naturally.
                PreviousPage(true);
                return;
            }
            
            SelectPrevious();
        }
        
        public void NextPage()
        {
            // With one page nothing changes and no page sound plays.
            if (_pageCount <= 1) return;

            _currentPage++;

            // Wraps around; with 3 pages, moving on from page 2 lands on page 0.
            if (_currentPage >= _pageCount) _currentPage -= _pageCount;
            
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Scenario Selection/Pages/Turn");
            
            pages.Select(_currentPage);
            
            RefreshPage();
        }

        public void PreviousPage(bool selectLast = false)
        {
            if (_pageCount <= 1) return;

            _currentPage--;
            
            if (_currentPage < 0) _currentPage += _pageCount;
            
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Scenario Selection/Pages/Turn");
            
            pages.Select(_currentPage);
            
            RefreshPage(false, selectLast);
        }

        private void RefreshPage(bool immediate = false, bool selectLast = false)
        {
            transform.DeleteAllChildren();
            
            // Page p covers indices p*n through p*n+n-1; with n = 3, page 1 holds scenarios 3, 4
            // and 5, and the loop stops early when the list is shorter.
            for (var i = _currentPage * elementsPerPage; i < (_currentPage + 1) * elementsPerPage ; i++)
            {
                if (_scenarios.Count <= i) break;
                
                var instance = _diContainer.InstantiatePrefabForComponent<ScenarioCard>(scenarioCardPrefab, transform);
                instance.Apply(_scenarios[i]);
            }

            // Cancels a selection still pending from an earlier refresh, so rapid page flips leave
            // only the latest one running.
            StopAllCoroutines();
            StartCoroutine(Coroutines.InvokeAction(() =>
            {
                // Selectables are rescanned inside the coroutine rather than inline, so the search
                // covers the newly created cards.
                SearchForNewSelectables();

                if (selectLast)
                {
                    if (immediate) SelectImmediate(GetCount() - 1);
                    else Select(GetCount() - 1);
                    return;
                }
                
                // Apply passes immediate, so the first page selects without transition; page flips
                // use the normal Select.
                if (immediate) SelectImmediate(0);
                else Select(0);
            }));
        }

        /// <summary>
        /// Removes all cards and forgets the registered selectables; ScenarioSelection calls this
        /// before each reload.
        /// </summary>
        public void Reset()
        {
            transform.DeleteAllChildren();
            ClearSelectables();
        }
    }
}
