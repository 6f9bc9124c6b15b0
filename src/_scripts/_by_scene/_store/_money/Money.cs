/*
 * Holds the shared money balance as a networked cent count and shows it in a text label. Only the
 * state authority changes the balance: it loads it from persistence at store start and saves it
 * after each earn or spend. The change then reaches every client through the OnChangedRender
 * callback, which redraws the label and fires MoneyChangedSignal. Redraws either snap straight to
 * the value or run a counting animation with a green or red flash, and a currency change redraws
 * the label with the new symbol.
 */
using _scripts._by_scene._store._character_selection;
using _scripts._by_scene._store._common;
using _scripts._custom_settings._currency;
using _scripts._save_system;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Mathf = UnityEngine.Mathf;

namespace _scripts._by_scene._store._money
{
    public class Money : NetworkBehaviourInStore
    {
        /// <summary>
        /// Set in Spawned, so it is null until this network object has been spawned.
        /// </summary>
        public static Money Instance { get; private set; } = null;

        private static readonly Color PositiveColor = new Color(0f, 0.55f, 0f);
        private static readonly Color NegativeColor = Color.red;
    
        [SerializeField] private TMP_Text text;
    
        /// <summary>
        /// Whole cents avoid fractional amounts; a value of 1234 is displayed as 12.34.
        /// </summary>
        [Networked, Editable, OnChangedRender(nameof(OnCentsChanged))] public int Cents { get; set; }
    
        [Inject] private SignalBus _signalBus;
        [Inject] private Persistence _persistence;
        [Inject] private CharacterSelection _characterSelection;

        public override void Spawned()
        {
            Instance = this;
        }

        private int _displayedCents;
        private Coroutine _animationCoroutine;
        private Color _defaultColor;
        private Color _currentColor;
        private Color _targetColor;

        protected override void OnInitializeInStore()
        {
            if (HasStateAuthority)
            {
                // Only the authority seeds the networked value; other clients receive it through
                // replication.
                Cents = _persistence.GetMoneyInCents();
            }

            _signalBus.Subscribe<CurrencyChangedSignal>(OnCurrencyChanged);

            _defaultColor = text.color;
            _currentColor = _defaultColor;
            text.color = _currentColor;
        
            UpdateText(false);
        }

        private void OnCurrencyChanged()
        {
            UpdateText(false);
        }

        /// <summary>
        /// Reads the replicated value, so any client can ask, even though only the authority can
        /// change the balance.
        /// </summary>
        public bool HasEnoughMoney(int cents)
        {
            return Cents >= cents;
        }
    
        public void EarnMoney(int cents)
        {
            if (!HasStateAuthority) return;
        
            Cents += cents;
            _persistence.SetMoneyInCents(Cents);
        }
    
        /// <summary>
        /// Subtracts without checking the balance, so the total can go negative; calls without
        /// state authority do nothing.
        /// </summary>
        public void SpendMoney(int cents)
        {
            if (!HasStateAuthority) return;

            Cents -= cents;
            _persistence.SetMoneyInCents(Cents);
        }

        private void OnCentsChanged()
        {
            // Animates only once a character has been selected; before that the label snaps
            // straight to the new value.
            UpdateText(_characterSelection.CharacterWasSelected());
            _signalBus.Fire(new MoneyChangedSignal());
        }

        private void UpdateText(bool animate)
        {
            if (!Object) return; // too early or component is destroyed
        
            if (animate)
            {
                // The running animation is stopped, and the new one starts from the value
                // currently displayed, so the counting carries on without a jump.
                if (_animationCoroutine != null)
                    StopCoroutine(_animationCoroutine);

                PlayCoinTingSound();
                _animationCoroutine = StartCoroutine(AnimateTextChange());
            }
            else
            {
                if (_animationCoroutine != null)
                {
                    StopCoroutine(_animationCoroutine);
                    _animationCoroutine = null;
                }

                _displayedCents = Cents;
                text.text = GetMoneyAsFormattedString();
                _currentColor = _defaultColor;
                text.color = _currentColor;
            }
        }

        private System.Collections.IEnumerator AnimateTextChange()
        {
            var startCents = _displayedCents;
            var endCents = Cents;
            float elapsedTime = 0f;

            var delta = Mathf.Abs(endCents - startCents);
            bool isIncreasing = endCents > startCents;

            // Larger starting balances count faster. Starting at 10000 cents, scaleFactor is
            // 1/(1+1) = 0.5, so a 500-cent change takes 0.5 × 1.5 = 0.75 s. Starting at 0 cents, a
            // 100-cent change gives 0.1 × 2 = 0.2 s, which is clamped up to 0.5 s.
            float scaleFactor = Mathf.Clamp01(1f / (1f + startCents / 10000f));
            float calculatedDuration = Mathf.Clamp((delta / 1000f) * (1f + scaleFactor), 0.5f, 1.5f);

            // Colour timeline: fade to green or red over 0.15 s, hold that colour, then from 0.5 s
            // fade back to the default colour over 0.1 s.
            float colorFadeInDuration = 0.15f;
            float colorFadeOutDelay = 0.5f;
            float colorFadeOutTime = 0.1f;

            _targetColor = isIncreasing ? PositiveColor : NegativeColor;
            Color startColor = _currentColor;
            Color fadeStartColor = _currentColor;
            bool hasStartedFading = false;

            while (elapsedTime < calculatedDuration)
            {
                elapsedTime += Time.deltaTime;
                float t = elapsedTime / calculatedDuration;

                _displayedCents = Mathf.RoundToInt(Mathf.Lerp(startCents, endCents, t));
                text.text = Format(_displayedCents);

                float colorProgress = Mathf.Clamp01(elapsedTime / colorFadeInDuration);
                _currentColor = Color.Lerp(startColor, _targetColor, colorProgress);

                if (elapsedTime >= colorFadeOutDelay && !hasStartedFading)
                {
                    fadeStartColor = _currentColor;
                    hasStartedFading = true;
                }

                if (hasStartedFading)
                {
                    float fadeProgress = Mathf.Clamp01((elapsedTime - colorFadeOutDelay) / colorFadeOutTime);
                    _currentColor = Color.Lerp(fadeStartColor, _defaultColor, fadeProgress);
                }

                text.color = _currentColor;

                yield return null;

                // If the balance changed again during the frame, the animation restarts from the
                // shown value towards the new target, with fresh duration, colour and fade timing.
                if (Cents != endCents)
                {
                    startCents = _displayedCents;
                    endCents = Cents;

                    delta = Mathf.Abs(endCents - startCents);
                    isIncreasing = endCents > startCents;
                    scaleFactor = Mathf.Clamp01(1f / (1f + startCents / 10000f));
                    calculatedDuration = Mathf.Clamp((delta / 1000f) * (1f + scaleFactor), 0.5f, 1.5f);

                    startColor = _currentColor;
                    _targetColor = isIncreasing ? PositiveColor : NegativeColor;

                    elapsedTime = 0f;
                    hasStartedFading = false; // Restart fade
                }
            }

            // Ends on the exact final value and the default colour, whatever the last frame's
            // interpolation left behind.
            _currentColor = _defaultColor;
            text.color = _currentColor;
            _displayedCents = endCents;
            text.text = GetMoneyAsFormattedString();
            _animationCoroutine = null;
        }


        private void PlayCoinTingSound()
        {
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Money/Coin Ting", force: true);
        }

        public string GetMoneyAsFormattedString()
        {
            return Format(Cents);
        }

        public string Format(int cents)
        {
            // Divides by 100.0 to print two decimals using the current culture's separator,
            // followed by the active currency symbol; -250 becomes -2.50 followed by the symbol.
            return $"{cents / 100.0:0.00} {Currency.Instance.GetCurrencySymbol()}";
        }

        public static string FormatWithoutSymbol(int cents)
        {
            return $"{cents / 100.0:0.00}";
        }
    }
}
