/*
 * Holds the host's maximum player count, kept between 2 and 4 and starting at 4. The on-screen
 * buttons and the increase and decrease actions feed the same down/up handlers, which step the
 * value once on press. While a control is held, UpdateAmountDuringHold repeats the step with gaps
 * that shrink by 3% each time. Each change plays a sound, refreshes button interactability and
 * pulses the number's font size. GetValue exposes the result.
 */
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Menu;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using BeforeConnectionAttempt = _scripts._by_scene._connect_screen.BeforeConnectionAttempt;

namespace _scripts._by_scene._host_screen
{
    public class MaximumPlayerCount : MonoBehaviour
    {
        private const int DefaultPlayerCount = 4;

        /// <summary>
        /// x is the resting font size the pulse settles on; y is the peak it grows to first.
        /// </summary>
        [SerializeField]
        private Vector2 valueFontSizeAnimationRange;

        [SerializeField]
        private Button decreaseButton;

        [SerializeField]
        private Button increaseButton;

        [SerializeField]
        private TextMeshProUGUI textValue;

        /// <summary>
        /// Seconds a control must be held, in real time, before auto-repeat begins.
        /// </summary>
        [SerializeField]
        private float startAutoValueDuration;

        /// <summary>
        /// Starting gap in seconds between auto-repeat steps. It is copied into _currentStepTime,
        /// which shrinks during a hold and is reset to this value on release.
        /// </summary>
        [SerializeField]
        private float autoValueStepTime;

        /// <summary>
        /// Changes are refused unless this element reports itself completely visible.
        /// </summary>
        [SerializeField]
        private BeforeConnectionAttempt _beforeConnectionAttempt;

        [Inject]
        private InputService _inputService;

        [Inject]
        private MenuCanvas _menuCanvas;

        private int _value;

        /// <summary>
        /// Hold bookkeeping shared by both directions: press time, last auto-step time, whether
        /// auto-repeat ran, which direction is held, and the current gap.
        /// </summary>
        private float _buttonDownTimeStamp;
        private float _autoValueLastButtonHoldingEndTimeStamp;
        private bool _autoValueWasUsed;
        private bool _moreButtonDown;
        private bool _lessButtonDown;
        private float _currentStepTime;

        private void Start()
        {
            // Pointer down and up are hooked separately, so holding a pointer on a button
            // auto-repeats just like holding an input action.
            AddEventTriggerToButton(increaseButton, OnIncreaseButtonDown, EventTriggerType.PointerDown);
            AddEventTriggerToButton(increaseButton, OnIncreaseButtonUp, EventTriggerType.PointerUp);

            AddEventTriggerToButton(decreaseButton, OnDecreaseButtonDown, EventTriggerType.PointerDown);
            AddEventTriggerToButton(decreaseButton, OnDecreaseButtonUp, EventTriggerType.PointerUp);

            _currentStepTime = autoValueStepTime;

            _value = DefaultPlayerCount;

            UpdateButtonStates();
            UpdateTexts(false);
        }

        private static void AddEventTriggerToButton(Component button, System.Action methodToCall, EventTriggerType eventTriggerType)
        {
            // Each call adds a separate EventTrigger component, so every button ends up with one
            // for pointer down and one for pointer up.
            EventTrigger eventTrigger = button.gameObject.AddComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry { eventID = eventTriggerType, };

            entry.callback.AddListener(_ => { methodToCall(); });

            eventTrigger.triggers.Add(entry);
        }

        private void Update()
        {
            
            // While the menu canvas is open, holds do not advance and input-action releases go
            // unseen.
            if (!_menuCanvas.IsHidden())
            {
                return;
            }
            
            if (_inputService.GetButtonDown(RewiredConsts.Action.AmountDecrease))
            {
                OnDecreaseButtonDown();
            }

            if (_lessButtonDown)
            {
                UpdateAmountDuringHold(DecreaseAmount, 1);
            }

            if (_inputService.GetButtonUp(RewiredConsts.Action.AmountDecrease))
            {
                OnDecreaseButtonUp();
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.AmountIncrease))
            {
                OnIncreaseButtonDown();
            }

            if (_moreButtonDown)
            {
                UpdateAmountDuringHold(IncreaseAmount, 4);
            }

            if (_inputService.GetButtonUp(RewiredConsts.Action.AmountIncrease))
            {
                OnIncreaseButtonUp();
            }
        }

        private void OnIncreaseButtonDown()
        {
            _moreButtonDown = true;
            _buttonDownTimeStamp = Time.realtimeSinceStartup;
            IncreaseAmount();
        }

        private void OnIncreaseButtonUp()
        {
            _moreButtonDown = false;
            _currentStepTime = autoValueStepTime;

            // A plain tap already stepped once on press. Only a hold that auto-repeated adds one
            // more step on release, then clears the flag.
            if (!_autoValueWasUsed)
            {
                return;
            }

            IncreaseAmount();
            _autoValueWasUsed = false;
        }

        private void OnDecreaseButtonDown()
        {
            _lessButtonDown = true;
            _buttonDownTimeStamp = Time.realtimeSinceStartup;
            DecreaseAmount();
        }

        private void OnDecreaseButtonUp()
        {
            _lessButtonDown = false;
            _currentStepTime = autoValueStepTime;

            if (!_autoValueWasUsed)
            {
                return;
            }

            DecreaseAmount();
            _autoValueWasUsed = false;
        }

        private void UpdateAmountDuringHold(System.Action updateMethod, int targetAmount)
        {
            if (_value == targetAmount)
            {
                return;
            }

            // No repeat happens until the control has been held longer than
            // startAutoValueDuration.
            if (Time.realtimeSinceStartup - _buttonDownTimeStamp <= startAutoValueDuration)
            {
                return;
            }

            // Each repeat waits longer than _currentStepTime after the previous one. At the start
            // of a hold the stored time is from an earlier hold or zero, so the first repeat fires
            // as soon as the start delay has passed.
            if (Time.realtimeSinceStartup - _autoValueLastButtonHoldingEndTimeStamp <= _currentStepTime)
            {
                return;
            }

            // Shrinks the gap by 3% per step. For example, 0.2 s becomes 0.194 s and then 0.188 s,
            // so a long hold speeds up.
            _currentStepTime *= 0.97f;
            updateMethod();
            _autoValueWasUsed = true;
            _autoValueLastButtonHoldingEndTimeStamp = Time.realtimeSinceStartup;
        }

        public void IncreaseAmount()
        {
            if (_value >= 4 || !_beforeConnectionAttempt.IsCompletelyVisible())
            {
                return;
            }

            _value++;

            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Host Screen/Maximum Player Count/Change Amount");

            UpdateButtonStates();
            UpdateTexts();
        }

        public void DecreaseAmount()
        {
            if (_value <= 2 || !_beforeConnectionAttempt.IsCompletelyVisible())
            {
                return;
            }

            _value--;

            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Host Screen/Maximum Player Count/Change Amount");

            UpdateButtonStates();
            UpdateTexts();
        }

        private void UpdateButtonStates()
        {
            decreaseButton.interactable = _value > 2;
            increaseButton.interactable = _value < 4;
        }

        private void UpdateTexts(bool playAnimation = true)
        {
            textValue.text = _value.ToString();

            if (!playAnimation)
            {
                return;
            }

            // Stops a running pulse so rapid changes don't stack. The new pulse starts from
            // whatever size the text currently has.
            StopAllCoroutines();
            StartCoroutine(AnimateAmountChange());
        }

        private System.Collections.IEnumerator AnimateAmountChange()
        {
            // Grows from the current size to the peak in 0.05 s, then shrinks to the resting size
            // in another 0.05 s.
            yield return Coroutines.AsynchronousLerpValue(SetFontSize, textValue.fontSize, valueFontSizeAnimationRange.y, 0.05f);
            yield return Coroutines.AsynchronousLerpValue(SetFontSize, valueFontSizeAnimationRange.y, valueFontSizeAnimationRange.x, 0.05f);
        }

        private void SetFontSize(float fontSize)
        {
            textValue.fontSize = fontSize;
        }

        public int GetValue()
        {
            return _value;
        }
    }
}
