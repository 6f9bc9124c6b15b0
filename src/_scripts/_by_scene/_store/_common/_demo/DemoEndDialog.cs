/*
 * Drives the demo end dialog, which points the player to the store page on Steam. Show plays
 * applause, saves whether the cursor and the menu key were locked, blocks the menu and opens the
 * Dialog. OnOpen and OnClose are the IDialogCallbacks hooks, and OnClose puts the saved state
 * back. While the dialog is fully visible and no common scene element covers it, one input closes
 * it and another opens the Steam URL and then closes it.
 */
using _scripts._by_scene._common;
using _scripts._by_scene._store._menu;
using _scripts._sub_brand;
using _scripts._tools;
using _scripts._ui._dialog;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using UnityEngine;
using Zenject;
using InputValues = RewiredConsts.Action;

namespace _scripts._by_scene._store._common._demo
{
    public class DemoEndDialog : MonoBehaviour, IDialogCallbacks
    {
        [Inject]
        private FirstPersonPointer _firstPersonPointer;

        [Inject]
        private InputService _inputService;
        
        [Inject]
        private OpenMenuByKeyWhenAllowed _openMenuByKeyWhenAllowed;
        
        [Inject]
        private OpenUrlOnQuitInDemo _openUrlOnQuitInDemo;
        
        [Inject]
        private InteractionBlocker _interactionBlocker;
        
        private Dialog _dialog;
        
        /// <summary>
        /// Both flags are captured in Show and read in OnClose to restore the state the player had
        /// before the dialog.
        /// </summary>
        private bool _wasCursorLockedBeforeOpening;
        
        private bool _openingTheMenuByEscapeWasLocked;

        void Start()
        {
            // The Dialog must sit on the same GameObject, because Update uses it without a null
            // check.
            _dialog = GetComponent<Dialog>();
        }

        void Update()
        {
            if (_interactionBlocker.IsAnyCommonSceneElementVisible())
            {
                return;
            }
            
            if (!_dialog.IsCompletelyVisible())
            {
                return;
            }
            
            // This input only closes the dialog and opens no URL.
            if (_inputService.GetButtonDown(InputValues.Card.QuestionMark))
            {
                _dialog.Close();
                
                return;
            }

            if (_inputService.GetButtonDown(InputValues.Store.OpenDemoEndDialog))
            {
                ToSteam();
            }
        }
        
        public void Show()
        {
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/End of Day/Applause", true);
            
            _wasCursorLockedBeforeOpening = _inputService.IsCursorLocked();
            // Read before DoNotOpenMenu, since after that call the lock would always read as set.
            _openingTheMenuByEscapeWasLocked = _openMenuByKeyWhenAllowed.OpeningMenuIsLocked();
            _openMenuByKeyWhenAllowed.DoNotOpenMenu();
            
            _dialog.Open();
        }

        public void OnOpen()
        {
            _openUrlOnQuitInDemo.InformThatDemoEndDialogWasShown();
            _firstPersonPointer.gameObject.SetActive(false);
            // The cursor is released one second after opening.
            StartCoroutine(Coroutines.InvokeAction(() => _inputService.Unlock(), 1f));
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

            // Restores the earlier menu lock instead of always allowing the menu.
            if (_openingTheMenuByEscapeWasLocked)
            {
                _openMenuByKeyWhenAllowed.DoNotOpenMenu();
            }
            else
            {
                _openMenuByKeyWhenAllowed.AllowOpenMenu();
            }
        }

        public void ToSteam()
        {
            Application.OpenURL(SubBrandProvider.ProvideSteamUrlForSubBrand());
            _dialog.Close();
        }
    }
}
