/*
 * Single-select list of Digit children that together form the room number. Input is read each
 * frame only while the pre-attempt panel and this element are fully visible and the menu canvas is
 * hidden. Up and down move the selection, and a number key writes that digit into the selected
 * Digit and moves on. Left and right step the selected Digit with hold-to-repeat. GetRoomNumber
 * joins all digits into the string ConnectionAttempt joins with.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Menu;
using Produktivkeller.SimpleUiKit.Core.Select;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._connect_screen
{
    public class RoomNumber : SingleSelect
    {
        [Inject] private InputService _inputService;
        [Inject] private MenuCanvas _menuCanvas;
        [Inject] private BeforeConnectionAttempt _beforeConnectionAttempt;

        private List<Digit> _digits;
        private SimpleUiElement _simpleUiElement;

        protected override void Start()
        {
            base.Start();
            // GetComponentsInChildren returns children in hierarchy order, which fixes the order
            // of digits in the room number.
            _digits = new List<Digit>(GetComponentsInChildren<Digit>());
            _simpleUiElement = GetComponent<SimpleUiElement>();
            SelectImmediateFirstAvailable();
        }

        void Update()
        {
            if (!_beforeConnectionAttempt.IsCompletelyVisible()) return;
            if (!_simpleUiElement.IsCompletelyVisible()) return;
            if (!_menuCanvas.IsHidden()) return;

            if (_inputService.GetButtonDown(RewiredConsts.Action.UiDown))
            {
                SelectNext();
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.UiUp))
            {
                SelectPrevious();
                return;
            }

            Digit selectedDigit = (Digit)GetCurrent();

            // Alpha0 to Alpha9 are consecutive KeyCode values, so subtracting Alpha0 gives the
            // digit: Alpha7 yields 7. The number row is checked before the keypad, and a match
            // returns, so only one key is handled per frame.
            for (int i = (int)KeyCode.Alpha0; i <= (int)KeyCode.Alpha9; i++)
            {
                if (Input.GetKeyDown((KeyCode)i))
                {
                    selectedDigit.OnDigitInput(i - (int)KeyCode.Alpha0);
                    SelectNext();
                    return;
                }
            }

            for (int i = (int)KeyCode.Keypad0; i <= (int)KeyCode.Keypad9; i++)
            {
                if (Input.GetKeyDown((KeyCode)i))
                {
                    selectedDigit.OnDigitInput(i - (int)KeyCode.Keypad0);
                    SelectNext();
                    return;
                }
            }

            // A press steps once and sets lessButtonDown, and the hold check then repeats steps
            // toward 0. The return after release skips the right-side checks for that frame.
            if (_inputService.GetButtonDown(RewiredConsts.Action.PointLeft))
            {
                selectedDigit.OnPurchaseLessButtonDown();
            }

            if (selectedDigit.lessButtonDown)
            {
                selectedDigit.UpdateAmountDuringHold(selectedDigit.DecreaseAmount, 0);
            }

            if (_inputService.GetButtonUp(RewiredConsts.Action.PointLeft))
            {
                selectedDigit.OnPurchaseLessButtonUp();
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.PointRight))
            {
                selectedDigit.OnPurchaseMoreButtonDown();
            }

            if (selectedDigit.moreButtonDown)
            {
                // Holding right repeats increases up to 9, then stops.
                selectedDigit.UpdateAmountDuringHold(selectedDigit.IncreaseAmount, 9);
            }

            if (_inputService.GetButtonUp(RewiredConsts.Action.PointRight))
            {
                selectedDigit.OnPurchaseMoreButtonUp();
            }
        }

        public void FadeOutToLeft()
        {
            _simpleUiElement.FadeOutToLeft();
        }

        public string GetRoomNumber()
        {
            // Digits are concatenated as text, so leading zeros stay: digits 0, 4 and 2 give
            // "042".
            string roomNumber = "";

            foreach (Digit digit in _digits)
                roomNumber += digit.GetStringValue();

            return roomNumber;
        }
    }
}
