/*
 * One digit of a room number, kept as an int from 0 to 9 that wraps past either end when stepped.
 * A press on a pointer button, or a call from RoomNumber for key and controller input, steps the
 * value once. While a button stays held, RoomNumber polls UpdateAmountDuringHold each frame for
 * the selected digit to repeat the step at a speeding-up rate. Every change plays a sound,
 * rewrites the text and pulses the font size.
 */
using System.Collections;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleUiKit.Core.Select;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Button = UnityEngine.UI.Button;

namespace _scripts._by_scene._connect_screen
{
    public class Digit : Selectable
    {
        public bool moreButtonDown;
        public bool lessButtonDown;

        [SerializeField] private int defaultValue;

        [SerializeField] private Vector2 valueFontSizeAnimationRange;

        [SerializeField] private Button decreaseButton;
        [SerializeField] private Button increaseButton;

        [SerializeField] private TextMeshProUGUI textValue;

        /// <summary>
        /// Seconds a button must stay held before auto-stepping starts. The next field is the
        /// starting gap between auto steps; the live gap shrinks per step and is reset to it on
        /// release.
        /// </summary>
        [SerializeField] private float startAutoValueDuration;
        [SerializeField] private float autoValueStepTime;

        private int _value;

        private float _buttonDownTimeStamp;

        private float _autoValueLastButtonHoldingEndTimeStamp;

        private bool _autoValueWasUsed;

        private float _currentStepTime;

        private void Start()
        {
            // Each call adds a separate EventTrigger component, so each button ends up with two,
            // one for pointer down and one for pointer up.
            AddEventTriggerToButton(increaseButton, OnPurchaseMoreButtonDown, EventTriggerType.PointerDown);
            AddEventTriggerToButton(increaseButton, OnPurchaseMoreButtonUp, EventTriggerType.PointerUp);

            AddEventTriggerToButton(decreaseButton, OnPurchaseLessButtonDown, EventTriggerType.PointerDown);
            AddEventTriggerToButton(decreaseButton, OnPurchaseLessButtonUp, EventTriggerType.PointerUp);

            _currentStepTime = autoValueStepTime;
            _value = defaultValue;

            UpdateTexts(false);
        }

        private static void AddEventTriggerToButton(Component button, System.Action methodToCall,
            EventTriggerType eventTriggerType)
        {
            var eventTrigger = button.gameObject.AddComponent<EventTrigger>();
            var entry = new EventTrigger.Entry
            {
                eventID = eventTriggerType
            };

            entry.callback.AddListener(_ => { methodToCall(); });

            eventTrigger.triggers.Add(entry);
        }

        public void OnPurchaseMoreButtonDown()
        {
            moreButtonDown = true;
            _buttonDownTimeStamp = Time.realtimeSinceStartup;
            IncreaseAmount();
        }

        public void OnDigitInput(int digit)
        {
            SetAmount(digit);
        }

        public void OnPurchaseMoreButtonUp()
        {
            moreButtonDown = false;
            _currentStepTime = autoValueStepTime;

            // If holding produced auto steps, release applies one more step in the same direction.
            // A short tap already stepped once on press and does nothing more here.
            if (!_autoValueWasUsed)
                return;

            IncreaseAmount();
            _autoValueWasUsed = false;
        }

        public void OnPurchaseLessButtonDown()
        {
            lessButtonDown = true;
            _buttonDownTimeStamp = Time.realtimeSinceStartup;
            DecreaseAmount();
        }

        public void OnPurchaseLessButtonUp()
        {
            lessButtonDown = false;
            _currentStepTime = autoValueStepTime;

            if (!_autoValueWasUsed)
                return;

            DecreaseAmount();
            _autoValueWasUsed = false;
        }

        /// <summary>
        /// Meant to be called every frame while a button is held. targetAmount is where repeating
        /// stops, so a hold never wraps; RoomNumber passes 0 for decrease and 9 for increase.
        /// </summary>
        public void UpdateAmountDuringHold(System.Action updateMethod, int targetAmount)
        {
            if (_value == targetAmount)
                return;

            if (Time.realtimeSinceStartup - _buttonDownTimeStamp <= startAutoValueDuration)
                return;

            // Uses realtimeSinceStartup, so time scale has no effect. The last-step stamp starts
            // at zero, so the first auto step comes as soon as the start delay has passed.
            if (Time.realtimeSinceStartup - _autoValueLastButtonHoldingEndTimeStamp <= _currentStepTime)
                return;

            // The gap shrinks 3% per step: with a 0.1 s start it goes 0.1, 0.097, 0.0941.
            _currentStepTime *= 0.97f;
            updateMethod();

            _autoValueWasUsed = true;
            _autoValueLastButtonHoldingEndTimeStamp = Time.realtimeSinceStartup;
        }

        public void SetAmount(int value)
        {
            _value = value;
            PlaySoundAndUpdateText();
        }

        public void IncreaseAmount()
        {
            // Wraps past 9: 9 becomes 10, and 10 % 10 gives 0.
            _value++;
            _value %= 10;

            PlaySoundAndUpdateText();
        }

        private void PlaySoundAndUpdateText()
        {
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Connect Screen/Room Number/Digit/Change");
            UpdateTexts();
        }

        public void DecreaseAmount()
        {
            _value--;
            // Wraps below 0: 0 becomes -1, which is set to 9.
            if (_value < 0) _value = 9;

            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Connect Screen/Room Number/Digit/Change");
            UpdateTexts();
        }

        private void UpdateTexts(bool playAnimation = true)
        {
            textValue.text = "" + _value;

            if (!playAnimation)
                return;

            // Stopping earlier coroutines restarts the pulse on each change, so fast changes never
            // run two size animations at once.
            StopAllCoroutines();
            StartCoroutine(AnimateAmountChange());
        }

        private IEnumerator AnimateAmountChange()
        {
            // Grows from the current size to the range's y, then shrinks to x, each over 0.05 s.
            // Starting from the current size keeps an interrupted pulse smooth.
            yield return Coroutines.AsynchronousLerpValue(SetFontSize, textValue.fontSize,
                valueFontSizeAnimationRange.y, 0.05f);
            yield return Coroutines.AsynchronousLerpValue(SetFontSize, valueFontSizeAnimationRange.y,
                valueFontSizeAnimationRange.x, 0.05f);
        }

        private void SetFontSize(float fontSize)
        {
            textValue.fontSize = fontSize;
        }

        public string GetStringValue()
        {
            return "" + _value;
        }
    }
}
