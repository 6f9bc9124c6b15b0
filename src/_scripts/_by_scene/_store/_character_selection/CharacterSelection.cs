/*
 * Lets the local player browse the employee characters from the content provider, preview the
 * current one on a pivot, and confirm or cancel. Show must run first: it stores the player that
 * Confirm uses to send the chosen id to the host by RPC, picks the first employee, unlocks the
 * cursor and shows the UI. While the UI is fully visible, button presses step through the list or
 * confirm. Confirm and Back both hide the preview and the UI, restore the cursor lock from before
 * opening and let the menu open again.
 */
using System.Collections.Generic;
using ModestTree;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._end_of_day._end_of_day_screen;
using _scripts._by_scene._store._menu;
using _scripts._tools;
using JaldaLor.ShopSimulatorModding.Employee;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._character_selection
{
    public class CharacterSelection : MonoBehaviourInStore
    {
        [SerializeField] private SimpleUiElement simpleUiElement;
        [SerializeField] private GameObject previousButton;
        [SerializeField] private GameObject nextButton;
        
        [Inject] private InteractionBlocker _interactionBlocker;
        [Inject] private CharacterSelectionCamera _characterSelectionCamera;
        [Inject] private CharacterSelectionPivot _characterSelectionPivot;
        [Inject] private InputService _inputService;
        [Inject] private OpenMenuByKeyWhenAllowed _openMenuByKeyWhenAllowed;
        [Inject] private EndOfDayDialog _endOfDayDialog;
        
        private Player _player;
        private List<Employee> _employees;
        /// <summary>
        /// The selection is kept as an id, and its index is searched again on each step. It stays
        /// null until Show finds a non-empty list.
        /// </summary>
        private string _employeeId;
        /// <summary>
        /// Captured in Show before it unlocks the cursor, and read back in
        /// ResetStateOfOtherComponents.
        /// </summary>
        private bool _wasCursorLockedBeforeOpening;
        private bool _openingTheMenuByEscapeWasLocked;
        /// <summary>
        /// Set only by Confirm and never cleared in this class; Back does not change it.
        /// </summary>
        private bool _characterWasSelected;

        protected override void OnInitializeInStore()
        {
            _interactionBlocker.Register(this);
            _employees = contentProvider.GetAllEmployees();
            UpdateSelection();
        }

        protected override void OnUpdate()
        {
            // Input is read only while the UI is completely visible, so nothing reacts during a
            // fade. At most one action runs per frame, with next checked before previous and
            // previous before confirm.
            if (!simpleUiElement.IsCompletelyVisible())
            {
                return;
            }

            if (_inputService.GetButtonDown(65))
            {
                Next();
                return;
            }

            if (_inputService.GetButtonDown(62))
            {
                Previous();
                return;
            }

            if (_inputService.GetButtonDown(82))
            {
                Confirm();
            }
        }

        private void OnDestroy()
        {
            _interactionBlocker.Unregister(this);
        }

        public void Show(Player player)
        {
            if (!IsInitialized())
            {
                return;
            }

            _player = player;
            // With an empty list, the previous id is kept.
            if (!_employees.IsEmpty())
            {
                _employeeId = _employees[0].GetId();
            }

            _characterSelectionCamera.gameObject.SetActive(true);
            UpdateSelection();
            // Read before the Unlock below; otherwise it would record the state after unlocking.
            _wasCursorLockedBeforeOpening = _inputService.IsCursorLocked();
            simpleUiElement.ShowImmediate();
            _inputService.Unlock();
        }

        private void UpdateSelection()
        {
            if (!IsInitialized())
            {
                return;
            }

            var currentIndex = DetermineCurrentIndex();
            // The arrow buttons hide at the ends: with three employees, index 0 shows only next
            // and index 2 shows only previous.
            previousButton.gameObject.SetActive(currentIndex > 0);
            nextButton.gameObject.SetActive(currentIndex < _employees.Count - 1);
            _characterSelectionPivot.Show(_employeeId);
        }

        private int DetermineCurrentIndex()
        {
            if (!IsInitialized())
            {
                return 0;
            }

            for (int i = 0; i < _employees.Count; i++)
            {
                if (_employees[i].GetId() == _employeeId)
                {
                    return i;
                }
            }

            // An id not in the list, null included, counts as index 0.
            return 0;
        }

        public void Next()
        {
            if (!IsInitialized())
            {
                return;
            }

            var index = DetermineCurrentIndex();
            // Stepping past the last entry is ignored and plays no sound; Previous mirrors this at
            // index 0.
            if (index < _employees.Count - 1)
            {
                _employeeId = _employees[index + 1].GetId();
                UpdateSelection();
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Character Selection/Change", true);
            }
        }

        public void Previous()
        {
            if (!IsInitialized())
            {
                return;
            }

            var index = DetermineCurrentIndex();
            if (index > 0)
            {
                _employeeId = _employees[index - 1].GetId();
                UpdateSelection();
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Character Selection/Change", true);
            }
        }

        public void Confirm()
        {
            // Uses the player stored by Show, so Confirm requires Show to have run first.
            SendSelectionToHost();
            _characterSelectionCamera.gameObject.SetActive(false);
            _characterSelectionPivot.Clear();
            simpleUiElement.FadeOutToLeft();
            ResetStateOfOtherComponents();
            _characterWasSelected = true;
            
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Character Selection/Confirm", true);
        }

        public void Back()
        {
            _characterSelectionCamera.gameObject.SetActive(false);
            _characterSelectionPivot.Clear();
            simpleUiElement.FadeOutToLeft();
            ResetStateOfOtherComponents();
            
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Character Selection/Back", true);
        }

        private void ResetStateOfOtherComponents()
        {
            // The cursor is locked again only if it was locked before opening and the end-of-day
            // dialog is hidden; in every other case it stays unlocked.
            if (_wasCursorLockedBeforeOpening && _endOfDayDialog.IsHidden())
            {
                _inputService.Lock();
            }
            else
            {
                _inputService.Unlock();
            }
            
            // Lifts the menu block that CheckingProcess sets, through a coroutine started on this
            // component rather than a direct call.
            StartCoroutine(Coroutines.InvokeAction(() => _openMenuByKeyWhenAllowed.AllowOpenMenu(), 0));
        }

        private void SendSelectionToHost()
        {
            _player.GetComponent<PlayerCharacterSelectionRPC>().RPC_SelectEmployee(_employeeId);
        }

        public bool IsHidden()
        {
            return simpleUiElement.IsHidden();
        }

        public bool CharacterWasSelected()
        {
            return _characterWasSelected;
        }
    }
}
