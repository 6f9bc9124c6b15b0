/*
 * Builds the row of on-screen control hints for whatever the player is currently doing. Most
 * ShowFor methods record their own state number and, unless that state is already current, clear
 * every hint and add a fixed list of actions, so calling one every frame does no work after the
 * first call. The interaction and click-and-collect variants instead add or remove single hints by
 * flags, and removing the last hint falls back to Hide. Hints are OnScreenControl prefabs created
 * as children and keyed by action name, which is also the name they localize.
 */
using System.Collections.Generic;
using System.Linq;
using ModestTree;
using Produktivkeller.SimpleTools.Transform_Handling;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._on_screen_controls
{
    public class OnScreenControls : SimpleUiElement
    {
        /// <summary>
        /// State numbers only have to differ from each other; they are compared for equality to
        /// skip rebuilding when the same view is requested again.
        /// </summary>
        private const int HIDE_STATE = 0;
        private const int CLOSED_BOX_STATE = 1;
        private const int OPEN_BOX_WITHOUT_PUT_INTO_SHELF_OPTION_STATE = 2;
        private const int OPEN_BOX_WITH_PUT_INTO_SHELF_OPTION_STATE = 3;
        private const int SCAN_AT_REGISTER = 4;
        private const int TAKE_PAYMENT_AT_REGISTER = 5;
        private const int GIVE_CHANGE = 6;
        private const int PUT_CARD_INTO_CARD_READER_AT_REGISTER = 7;
        private const int INTERACTION = 8;
        private const int CLOSED_FURNITURE_BOX_STATE = 9;
        private const int OPEN_FURNITURE_BOX_STATE = 10;
        private const int STAFF_CHAIR_STATE = 11;
        private const int DESK_STATE = 12;
        private const int IDLE_AT_REGISTER = 13;
        private const int ENTER_VALUE_INTO_CARD_READER_AT_REGISTER = 14;
        private const int OPEN_BOX_WITHOUT_PUT_INTO_SHELF_OPTION_BUT_WITH_TAKE_FROM_SHELF_OPTION_STATE = 16;
        private const int OPEN_BOX_WITH_PUT_INTO_SHELF_OPTION_AND_WITH_TAKE_FROM_SHELF_OPTION_STATE = 17;
        private const int WHILE_LOOKING_AT_TRASH_BIN = 19;
        private const int FURNITURE_EDITING_STATE = 21;
        private const int OPEN_CLICK_AND_COLLECT_BOX_STATE = 22;
        private const int DESK_WITH_APPLICATION_CLOSE_OPTION_STATE = 23;
        private const int FURNITURE_EDITING_WITHOUT_ROTATE_STATE = 24;

        [SerializeField] private GameObject onScreenControlPrefab;

        [Inject] private DiContainer _diContainer;

        /// <summary>
        /// Holds one hint per action name; the same string is the hint's icon action and the source
        /// of its localization key.
        /// </summary>
        private Dictionary<string, OnScreenControl> _onScreenControlsByAction;

        /// <summary>
        /// Starts at -1 rather than HIDE_STATE so the Hide call in OnStart is not skipped and
        /// clears any children the object starts with.
        /// </summary>
        private int _state = -1;

        protected override void OnStart()
        {
            _onScreenControlsByAction = new Dictionary<string, OnScreenControl>();
            Hide();
        }

        private void Empty()
        {
            // The child objects and the lookup are cleared together so that AddEntry's duplicate
            // check matches what is on screen.
            ChildDeleter.DeleteAllChildren(transform);
            _onScreenControlsByAction.Clear();
        }

        private void AddEntry(string action)
        {
            // Duplicate names are ignored; ShowForInteraction relies on this because it adds hints
            // without clearing first.
            if (_onScreenControlsByAction.ContainsKey(action))
            {
                return;
            }

            // Created through the DI container so the prefab's injected fields are filled, then
            // parented under this transform.
            OnScreenControl onScreenControl =
                _diContainer.InstantiatePrefabForComponent<OnScreenControl>(onScreenControlPrefab, transform);
            onScreenControl.Apply(action);
            _onScreenControlsByAction.Add(action, onScreenControl);
        }

        private void RemoveEntry(string action)
        {
            if (!_onScreenControlsByAction.ContainsKey(action))
            {
                return;
            }

            // Destroys the hint's object and drops its key; unknown names are ignored by the check
            // above.
            Destroy(_onScreenControlsByAction[action].gameObject);
            _onScreenControlsByAction.Remove(action);

            // When the last hint goes, Hide resets the state to HIDE_STATE, so later HideIfWas…
            // calls return early until a matching Show call sets the state again.
            if (_onScreenControlsByAction.IsEmpty())
            {
                Hide();
            }
        }

        public void Hide()
        {
            if (_state == HIDE_STATE)
            {
                return;
            }

            _state = HIDE_STATE;
            Empty();
        }

        public void ShowForClosedBox()
        {
            if (_state == CLOSED_BOX_STATE)
            {
                return;
            }

            _state = CLOSED_BOX_STATE;
            Empty();
            
            // Each entry is added as the last child, so hints sit among the children in the order
            // of these calls.
            AddEntry("Open Box");
            AddEntry("Throw Box");
        }

        public void ShowForOpenBoxWithoutOptionToPutArticleIntoShelf()
        {
            if (_state == OPEN_BOX_WITHOUT_PUT_INTO_SHELF_OPTION_STATE)
            {
                return;
            }

            _state = OPEN_BOX_WITHOUT_PUT_INTO_SHELF_OPTION_STATE;
            Empty();
            
            AddEntry("Throw Box");
        }

        public void ShowForOpenBoxWithOptionToPutArticleIntoShelf()
        {
            if (_state == OPEN_BOX_WITH_PUT_INTO_SHELF_OPTION_STATE)
            {
                return;
            }

            _state = OPEN_BOX_WITH_PUT_INTO_SHELF_OPTION_STATE;
            Empty();
            
            AddEntry("Put Article into Shelf");
            AddEntry("Throw Box");
        }

        public void ShowForScanAtRegister()
        {
            if (_state == SCAN_AT_REGISTER)
            {
                return;
            }

            _state = SCAN_AT_REGISTER;
            Empty();
            
            AddEntry("Scan");
            AddEntry("Back");
        }

        public void ShowForTakePaymentAtRegister()
        {
            if (_state == TAKE_PAYMENT_AT_REGISTER)
            {
                return;
            }

            _state = TAKE_PAYMENT_AT_REGISTER;
            Empty();
            
            AddEntry("Take Payment");
            AddEntry("Back");
        }

        public void ShowForGiveChange()
        {
            if (_state == GIVE_CHANGE)
            {
                return;
            }

            _state = GIVE_CHANGE;
            Empty();
            
            // Under OnScreenControl's key rules these resolve to "controls.change-add",
            // "controls.change-remove" and "controls.change-confirm".
            AddEntry("Change - Add");
            AddEntry("Change - Remove");
            AddEntry("Change - Confirm");
            AddEntry("Back");
        }

        public void ShowForPutCardIntoCardReaderAtRegister()
        {
            if (_state == PUT_CARD_INTO_CARD_READER_AT_REGISTER)
            {
                return;
            }

            _state = PUT_CARD_INTO_CARD_READER_AT_REGISTER;
            Empty();
            
            AddEntry("Put Card into Card Reader");
        }

        /// <summary>
        /// Has no early return and does not clear: it switches the state to INTERACTION and adds
        /// the requested hints to whatever is already shown. For example, calling it with (true)
        /// while the closed-box hints are up leaves "Open Box", "Throw Box" and "Interact".
        /// </summary>
        public void ShowForInteraction(bool allowShortInteract, bool allowHoldInteract = false, bool isPriceLabel = false)
        {
            _state = INTERACTION;
            if (allowShortInteract)
            {
                AddEntry("Interact");
            }

            if (allowHoldInteract)
            {
                AddEntry("Interact with Hold");
            }

            if (isPriceLabel)
            {
                AddEntry("Remove Price Label");
            }
        }

        /// <summary>
        /// Acts only while the last state set was INTERACTION; each flag removes its hint if
        /// present, and removing the last hint hides the row.
        /// </summary>
        public void HideIfWasInteractionBefore(bool hideShortInteract, bool hideHoldInteract, bool hidePriceLabel = false)
        {
            if (_state != INTERACTION)
            {
                return;
            }

            if (hideShortInteract)
            {
                RemoveEntry("Interact");
            }

            if (hideHoldInteract)
            {
                RemoveEntry("Interact with Hold");
            }

            if (hidePriceLabel)
            {
                RemoveEntry("Remove Price Label");
            }
        }

        /// <summary>
        /// Shows the same two hints as ShowForClosedBox but uses its own state number, so switching
        /// between the two rebuilds the row.
        /// </summary>
        public void ShowForClosedFurnitureBox()
        {
            if (_state == CLOSED_FURNITURE_BOX_STATE)
            {
                return;
            }

            _state = CLOSED_FURNITURE_BOX_STATE;
            Empty();
            
            AddEntry("Open Box");
            AddEntry("Throw Box");
        }

        public void ShowForOpenFurnitureBox()
        {
            if (_state == OPEN_FURNITURE_BOX_STATE)
            {
                return;
            }

            _state = OPEN_FURNITURE_BOX_STATE;
            Empty();
            
            AddEntry("Furniture - Place");
            // The trailing slash is cut when the key is built, so this resolves
            // "controls.furniture-rotate".
            AddEntry("Furniture - Rotate/");
            AddEntry("Furniture - Cancel");
        }

        public void ShowForStaffChair()
        {
            if (_state == STAFF_CHAIR_STATE)
            {
                return;
            }

            _state = STAFF_CHAIR_STATE;
            Empty();
            
            AddEntry("Back");
        }

        public void ShowForDesk()
        {
            if (_state == DESK_STATE)
            {
                return;
            }

            _state = DESK_STATE;
            Empty();
            
            AddEntry("Stand Up From Homescreen");
        }

        public void ShowForIdleAtRegister()
        {
            if (_state == IDLE_AT_REGISTER)
            {
                return;
            }

            _state = IDLE_AT_REGISTER;
            Empty();
            
            AddEntry("Back");
        }

        public void ShowForEnterValueIntoCardReaderAtRegister()
        {
            if (_state == ENTER_VALUE_INTO_CARD_READER_AT_REGISTER)
            {
                return;
            }

            _state = ENTER_VALUE_INTO_CARD_READER_AT_REGISTER;
            Empty();
            
            AddEntry("Back");
        }

        public void ShowForOpenBoxWithoutOptionToPutArticleIntoShelfButWithOptionToTakeArticleFromShelf()
        {
            if (_state == OPEN_BOX_WITHOUT_PUT_INTO_SHELF_OPTION_BUT_WITH_TAKE_FROM_SHELF_OPTION_STATE)
            {
                return;
            }

            _state = OPEN_BOX_WITHOUT_PUT_INTO_SHELF_OPTION_BUT_WITH_TAKE_FROM_SHELF_OPTION_STATE;
            Empty();
            
            AddEntry("Take Article from Shelf");
            AddEntry("Throw Box");
        }

        public void ShowForOpenBoxWithOptionToPutArticleIntoShelfAndWithOptionToTakeArticleFromShelf()
        {
            if (_state == OPEN_BOX_WITH_PUT_INTO_SHELF_OPTION_AND_WITH_TAKE_FROM_SHELF_OPTION_STATE)
            {
                return;
            }

            _state = OPEN_BOX_WITH_PUT_INTO_SHELF_OPTION_AND_WITH_TAKE_FROM_SHELF_OPTION_STATE;
            Empty();
            
            AddEntry("Put Article into Shelf");
            AddEntry("Take Article from Shelf");
            AddEntry("Throw Box");
        }

        public void ShowWhileLookingAtTrashBin()
        {
            if (_state == WHILE_LOOKING_AT_TRASH_BIN)
            {
                return;
            }

            _state = WHILE_LOOKING_AT_TRASH_BIN;
            Empty();
            
            AddEntry("Throw Into Trash");
        }

        public void ShowForFurnitureEditing()
        {
            if (_state == FURNITURE_EDITING_STATE)
            {
                return;
            }

            _state = FURNITURE_EDITING_STATE;
            Empty();
            
            AddEntry("Furniture - Place");
            AddEntry("Furniture - Rotate/");
            AddEntry("Furniture - To Box");
            AddEntry("Furniture - Cancel");
        }

        /// <summary>
        /// Always clears and rebuilds, even when already in this state, so the flags fully decide
        /// the row; "Throw Box" is shown in every case.
        /// </summary>
        public void ShowForClickAndCollectBox(bool canPut, bool canRemove, bool canDeliver)
        {
            _state = OPEN_CLICK_AND_COLLECT_BOX_STATE;
            Empty();
            
            AddEntry("Throw Box");
            if (canPut)
            {
                AddEntry("Put Article into Click and Collect Box");
            }

            if (canRemove)
            {
                AddEntry("Remove Article from Click and Collect Box");
            }

            if (canDeliver)
            {
                AddEntry("Deliver Click and Collect Box");
            }
        }

        /// <summary>
        /// Removes hints by flag only while the click-and-collect row is current; it never adds any
        /// back.
        /// </summary>
        public void HideIfWasClickAndCollectBoxBefore(bool hidePut, bool hideRemove, bool hideDeliver)
        {
            if (_state != OPEN_CLICK_AND_COLLECT_BOX_STATE)
            {
                return;
            }

            if (hidePut)
            {
                RemoveEntry("Put Article into Click and Collect Box");
            }

            if (hideRemove)
            {
                RemoveEntry("Remove Article from Click and Collect Box");
            }

            if (hideDeliver)
            {
                RemoveEntry("Deliver Click and Collect Box");
            }
        }

        public void ShowForDeskWithApplicationCloseOption()
        {
            if (_state == DESK_WITH_APPLICATION_CLOSE_OPTION_STATE)
            {
                return;
            }

            _state = DESK_WITH_APPLICATION_CLOSE_OPTION_STATE;
            Empty();
            
            AddEntry("Stand Up");
            AddEntry("Close Application");
        }

        public void ShowForFurnitureEditingWithoutRotate()
        {
            if (_state == FURNITURE_EDITING_WITHOUT_ROTATE_STATE)
            {
                return;
            }

            _state = FURNITURE_EDITING_WITHOUT_ROTATE_STATE;
            Empty();
            
            AddEntry("Furniture - Place");
            AddEntry("Furniture - To Box");
            AddEntry("Furniture - Cancel");
        }

        /// <summary>
        /// Shares OPEN_FURNITURE_BOX_STATE with ShowForOpenFurnitureBox, so after either one is
        /// called, the other returns at once and the rotate hint stays as it was.
        /// </summary>
        public void ShowForOpenFurnitureBoxWithoutRotate()
        {
            if (_state == OPEN_FURNITURE_BOX_STATE)
            {
                return;
            }

            _state = OPEN_FURNITURE_BOX_STATE;
            Empty();
            
            AddEntry("Furniture - Place");
            AddEntry("Furniture - Cancel");
        }
    }
}
