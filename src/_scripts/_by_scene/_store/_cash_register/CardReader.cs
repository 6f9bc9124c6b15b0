/*
 * Drives the card-reader keypad at a store cash register, where the local player types the total
 * due and submits it. While the reader's virtual camera is enabled and the interaction target
 * belongs to the local player, OnUpdate turns keypad input into button presses. Those presses go
 * out as RPCs through the local player's PlayerRegisterRPC. The typed amount is held in the
 * networked Value, whose change handler redraws the text and enables submit only when the amount
 * matches the captured total. StartInsertingTotalIntoCardReader must run first to capture the
 * total and switch camera and input, and StopActivityIfRunning switches them back.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._money;
using _scripts._custom_settings._currency;
using Cinemachine;
using Fusion;
using Fusion.Addons.SimpleKCC;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._store._cash_register
{
    public class CardReader : NetworkBehaviourInStore
    {
        [SerializeField] private CashRegisterInStore cashRegisterInStore;
        [SerializeField] private MultiplayerInteractionTarget multiplayerInteractionTarget;


        [SerializeField] private TMP_Text text;
        [SerializeField] private TMP_Text symbol;
        [SerializeField] private CinemachineVirtualCamera cinemachineVirtualCamera;
        
        [SerializeField] private Button submitButton;

        /// <summary>
        /// Networked typed amount, limited to eight characters by NetworkString&lt;_8&gt;; each
        /// change reruns OnValueChanged.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnValueChanged))]
        public NetworkString<_8> Value { get; set; }

        [Inject] private FirstPersonPointer _firstPersonPointer;
        [Inject] private InputService _inputService;
        [Inject] private FusionCore _fusionCore;
        [Inject] private PlayerManager _playerManager;
        [Inject] private SignalBus _signalBus;
        [Inject] private Currency _currency;

        private Outline _outline;
        private bool _outlineActive;
        /// <summary>
        /// Amount due, captured from the register when input starts; IsValueCorrect compares the
        /// typed text against its formatted form.
        /// </summary>
        private int _total;

        /// <summary>
        /// Subscribes first so later currency changes update the symbol; the two direct calls draw
        /// the current Value and symbol at once instead of waiting for the first change.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<CurrencyChangedSignal>(OnCurrencyChangedSignal);
            OnValueChanged();
            OnCurrencyChangedSignal();
        }

        private void OnCurrencyChangedSignal()
        {
            symbol.text = _currency.GetCurrencySymbol();
        }

        protected override void OnUpdate()
        {
            // Bails out until the network object and interaction target exist, since
            // IsBeingUsedByLocalPlayer reads the target's PlayerRef.
            if (!Object || !multiplayerInteractionTarget || !multiplayerInteractionTarget.Object)
            {
                return;
            }
            if (!IsBeingUsedByLocalPlayer())
            {
                return;
            }
            if (!IsInsertingTotalIntoCardReader())
            {
                return;
            }
            // The else-if chain handles at most one keypad action per frame; if several are
            // pressed together, the earliest in this order wins.
            if (_inputService.GetButtonDown(RewiredConsts.Action.CashRegisterButton0))
            {
                OnPressButton_Zero();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.CashRegisterButton1))
            {
                OnPressButton_One();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.CashRegisterButton2))
            {
                OnPressButton_Two();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.CashRegisterButton3))
            {
                OnPressButton_Three();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.CashRegisterButton4))
            {
                OnPressButton_Four();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.CashRegisterButton5))
            {
                OnPressButton_Five();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.CashRegisterButton6))
            {
                OnPressButton_Six();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.CashRegisterButton7))
            {
                OnPressButton_Seven();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.CashRegisterButton8))
            {
                OnPressButton_Eight();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.CashRegisterButton9))
            {
                OnPressButton_Nine();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.CashRegisterButtonDot))
            {
                OnPressButton_Dot();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.CashRegisterButtonBack))
            {
                OnPressButton_Back();
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.CashRegisterSubmit))
            {
                OnPressSubmit();
            }
        }

        /// <summary>
        /// The outline shows only in frames where ActivateOutlineForThisFrame was called since the
        /// previous LateUpdate; the flag is cleared each time, so a caller must request it every
        /// frame to keep the outline on.
        /// </summary>
        private void LateUpdate()
        {
            if (!_outline) return;
            _outline.enabled = _outlineActive;
            _outlineActive = false;
        }

        public void ActivateOutlineForThisFrame()
        {
            _outlineActive = true;
        }


        /// <summary>
        /// Input mode is identified by the reader's virtual camera being enabled, which
        /// StartInsertingTotalIntoCardReader and StopActivityIfRunning toggle.
        /// </summary>
        public bool IsInsertingTotalIntoCardReader()
        {
            return cinemachineVirtualCamera.enabled;
        }

        /// <summary>
        /// Empty or whitespace input shows "-" and disables submit; otherwise the raw Value is
        /// shown, and submit is enabled only if it matches the total.
        /// </summary>
        private void OnValueChanged()
        {
            if (!string.IsNullOrWhiteSpace(Value.Value))
            {
                submitButton.interactable = IsValueCorrect();
                text.text = Value.Value;
            }
            else
            {
                submitButton.interactable = false;
                text.text = "-";
            }
        }

        /// <summary>
        /// Normalizes the typed text, swaps its dots for the current culture's decimal separator
        /// and compares the result as a string with Money's symbol-free formatting of _total, so
        /// the match is textual, not numeric; for example, "4,5" becomes "4.50" and, under a
        /// culture using a comma, "4,50", which must equal FormatWithoutSymbol's output exactly.
        /// </summary>
        private bool IsValueCorrect()
        {
            return CleanMoneyInputString(Value.Value).Replace(".", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator) ==
                   Money.FormatWithoutSymbol(_total);
        }

        /// <summary>
        /// Turns typed text into a dotted amount with at least two decimals: commas become dots,
        /// everything but digits and dots is removed, then the padding is chosen by where the first
        /// dot sits. Examples: "12" gives "12.00", "12.5" (dot at index 2, length 4) gives "12.50",
        /// "12." gives "12.00", ".5" gives "0.50", and "1.234" is left as it is.
        /// </summary>
        public static string CleanMoneyInputString(string input)
        {
            input = input.Trim();
            input = input.Replace(",", ".");
            input = Regex.Replace(input, @"[^\d.]", "");
            if (!input.Contains("."))
            {
                input += ".00";
            }
            else if (input.IndexOf(".", StringComparison.Ordinal) == input.Length - 2)
            {
                input += "0";
            }
            else if (input.IndexOf(".", StringComparison.Ordinal) == input.Length - 1)
            {
                input += "00";
            }

            if (input.IndexOf(".", StringComparison.Ordinal) == 0)
            {
                input = "0" + input;
            }

            return input;
        }

        /// <summary>
        /// Submits only when the typed amount matches and this client is the player bound to the
        /// interaction target; achievements are checked locally before the RPC, and camera and
        /// input are restored afterwards.
        /// </summary>
        public void OnPressSubmit()
        {
            if (!IsValueCorrect())
            {
                return;
            }
            if (multiplayerInteractionTarget.PlayerRef != _fusionCore.LocalPlayerRef)
            {
                return;
            }
            cashRegisterInStore.CheckForAchievements();
            _playerManager.GetLocalPlayer().GetComponent<PlayerRegisterRPC>().RPC_PressSubmitButtonOnCardReader(cashRegisterInStore, this);
            StopActivityIfRunning();
        }

        /// <summary>
        /// All keypad buttons funnel through here; presses from a client that is not the bound
        /// player are dropped, and accepted presses are sent as an RPC rather than changing Value
        /// directly.
        /// </summary>
        private void OnPressButton(CardReaderButton cardReaderButton)
        {
            if (multiplayerInteractionTarget.PlayerRef != _fusionCore.LocalPlayerRef)
            {
                return;
            }
            _playerManager.GetLocalPlayer().GetComponent<PlayerRegisterRPC>().RPC_PressButtonOnCardReader(this, cardReaderButton);
        }

        public void OnPressButton_Zero()
        {
            OnPressButton(CardReaderButton.Zero);
        }

        public void OnPressButton_One()
        {
            OnPressButton(CardReaderButton.One);
        }

        public void OnPressButton_Two()
        {
            OnPressButton(CardReaderButton.Two);
        }

        public void OnPressButton_Three()
        {
            OnPressButton(CardReaderButton.Three);
        }

        public void OnPressButton_Four()
        {
            OnPressButton(CardReaderButton.Four);
        }

        public void OnPressButton_Five()
        {
            OnPressButton(CardReaderButton.Five);
        }

        public void OnPressButton_Six()
        {
            OnPressButton(CardReaderButton.Six);
        }

        public void OnPressButton_Seven()
        {
            OnPressButton(CardReaderButton.Seven);
        }

        public void OnPressButton_Eight()
        {
            OnPressButton(CardReaderButton.Eight);
        }

        public void OnPressButton_Nine()
        {
            OnPressButton(CardReaderButton.Nine);
        }

        public void OnPressButton_Back()
        {
            OnPressButton(CardReaderButton.Back);
        }

        public void OnPressButton_Dot()
        {
            OnPressButton(CardReaderButton.Dot);
        }

        /// <summary>
        /// Captures the total before the reset RPC so IsValueCorrect has an amount to match.
        /// Enabling the camera is what lets OnUpdate accept keypad input. The first-person pointer
        /// is hidden and the input service is unlocked, which StopActivityIfRunning reverses.
        /// </summary>
        public void StartInsertingTotalIntoCardReader()
        {
            _total = cashRegisterInStore.GetTotalForScannedArticlesOfCurrentCustomer();
            _playerManager.GetLocalPlayer().GetComponent<PlayerRegisterRPC>().RPC_ResetCardReader(this);
            cinemachineVirtualCamera.enabled = true;
            _firstPersonPointer.gameObject.SetActive(false);
            _inputService.Unlock();
        }

        /// <summary>
        /// Restores the pointer, input lock and camera. With state authority this happens at once;
        /// otherwise a coroutine defers it with a 0.5 delay, and during that span
        /// IsInsertingTotalIntoCardReader still reports true.
        /// </summary>
        public void StopActivityIfRunning()
        {
            if (HasStateAuthority)
            {
                _firstPersonPointer.gameObject.SetActive(true);
                _inputService.Lock();
                cinemachineVirtualCamera.enabled = false;
            }
            else
            {
                StartCoroutine(Coroutines.InvokeAction(() =>
                {
                    _firstPersonPointer.gameObject.SetActive(true);
                    _inputService.Lock();
                    cinemachineVirtualCamera.enabled = false;
                },0.5f));
            }
        }
        public CinemachineVirtualCamera GetCinemachineVirtualCamera()
        {
            return cinemachineVirtualCamera;
        }

        public void SetOutline(Outline outline)
        {
            _outline = outline;
        }

        /// <summary>
        /// True only when the player resolved from the target's PlayerRef is the local player; a
        /// missing manager or target yields false.
        /// </summary>
        public bool IsBeingUsedByLocalPlayer()
        {
            if (!_playerManager || !multiplayerInteractionTarget)
            {
                return false;
            }
            return _playerManager.Get(multiplayerInteractionTarget.PlayerRef) == _playerManager.GetLocalPlayer();
        }
    }
}
