/*
 * Runs the price-entry dialog for one shelf compartment's article and sends the chosen price over
 * the network. OnOpen resolves the article from the compartment stored by Show, fills the
 * purchase, market and profit texts, and seeds _currentPriceInCents from Pricing. The price then
 * changes in one of two ways: typing into the input field with mouse and keyboard, which
 * OnPriceValueChanged parses, or button presses that step it one cent at a time and speed up while
 * held. Confirm and Back only send RPCs through the local player's PlayerShelfRPC; the dialog is
 * closed through Close.
 */
using System;
using System.Collections;
using System.Globalization;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._price_fluctuation;
using _scripts._by_scene._store._shelf;
using _scripts._tools;
using _scripts._ui._dialog;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLogging;
using TMPro;
using UnityEngine;
using Zenject;
using Debug = UnityEngine.Debug;
using IdParsingExtensionMethods = _scripts._by_scene._store._article.IdParsingExtensionMethods;
using Action = System.Action;

namespace _scripts._by_scene._store._pricing
{
    public class PriceArticleDialog : MonoBehaviour, IDialogCallbacks, IAdaptToDifferentInputTypes
    {
        [SerializeField] private TMP_Text articleText;

        [SerializeField] private TMP_Text purchasePriceText;

        [SerializeField] private TMP_Text marketPriceText;

        [SerializeField] private TMP_Text profitText;

        [SerializeField] private TMP_Text placeholderText;

        [SerializeField] private TMP_InputField priceInputField;

        [Inject] private ContentProvider _contentProvider;
        [Inject] private PlayerManager _playerManager;
        [Inject] private ContentLocalization _contentLocalization;
        [Inject] private SignalBus _signalBus;
        [Inject] private InputService _inputService;
        [Inject] private InteractionBlocker _interactionBlocker;

        [SerializeField] private float startAutoAmountDuration = 0.50f;
        [SerializeField] private float autoAmountStepTime = 0.10f;
        
        [SerializeField] private float controllerSoundCooldown = 0.2f;

        private JaldaLor.ShopSimulatorModding.Article.Article _article;

        /// <summary>
        /// The price the dialog works on, in cents. Typed text is parsed into it, and button steps
        /// change it directly and write it back to the field, so the profit text and Confirm both
        /// read this value.
        /// </summary>
        private int _currentPriceInCents;

        private Dialog _dialog;
        private ShelfCompartmentInStore _shelfCompartmentInStore;

        /// <summary>
        /// Shared by both step buttons: the moment the current button was pressed, which starts the
        /// delay before holding begins to repeat.
        /// </summary>
        private float _shopButtonDownTimeStamp;
        private float _autoAmountLastPurchaseTimeStamp;

        private bool _autoAmountWasUsed;

        private bool _purchaseMoreButtonDown;
        private bool _purchaseLessButtonDown;

        /// <summary>
        /// Wait between held repeats; it is reset to autoAmountStepTime on button release and
        /// shrunk on each repeat.
        /// </summary>
        private float _currentStepTime;
        private float _lastSoundPlayTime;

        private void Start()
        {
            // The purchase and market texts follow daily price changes while the dialog is open;
            // both handlers return early until OnOpen has set _article.
            _signalBus.Subscribe<PurchasePricesChangedSignal>(OnPurchasePriceChanged);
            _signalBus.Subscribe<MarketPricesChangedSignal>(OnMarketPriceChanged);

            _dialog = GetComponent<Dialog>();
        }

        private void OnPurchasePriceChanged()
        {
            if (_article == null)
            {
                return;
            }

            // The placeholder shows the purchase price when the input field is empty.
            placeholderText.text = Money.Instance.Format(DailyPriceChanges.Instance.GetPurchasePrice(_article));

            purchasePriceText.text = Money.Instance.Format(DailyPriceChanges.Instance.GetPurchasePrice(_article));
            UpdateProfit();
        }

        private void OnMarketPriceChanged()
        {
            if (_article == null)
            {
                return;
            }

            var fixPrice = _article.GetMarketPrice();
            var variablePrice = DailyPriceChanges.Instance.GetMarketPrice(_article);
            var formattedMarketPrice = Money.Instance.Format(variablePrice);

            // The market price is colored only when the daily value differs from the article's
            // fixed one; for example, fixed 200 and daily 230 give positive as true.
            if (fixPrice != variablePrice)
            {
                var positive = variablePrice > fixPrice;
                formattedMarketPrice = ColorText.Color(formattedMarketPrice, positive);
            }

            marketPriceText.text = formattedMarketPrice;
        }

        private void UpdateProfit()
        {
            var enteredPrice = _currentPriceInCents;

            var purchasePrice = DailyPriceChanges.Instance.GetPurchasePrice(_article);

            // For example, an entered 150 cents against a purchase price of 120 gives 30. The flag
            // is profit > 0, so a zero profit gets the same flag as a loss.
            var profit = enteredPrice - purchasePrice;

            profitText.text = ColorText.Color(Money.Instance.Format(profit), profit > 0);
        }

        private void Update()
        {
            // No input is handled while another common scene element is visible or while the
            // dialog is still opening or closing.
            if (_interactionBlocker.IsAnyCommonSceneElementVisible())
            {
                return;
            }

            if (!_dialog.IsCompletelyVisible())
            {
                return;
            }

            // Back returns at once, so no other button is handled in the same frame.
            if (_inputService.GetButtonDown(167))
            {
                Back();
                return;
            }

            if (_inputService.GetButtonDown(161))
            {
                Confirm();
            }

            // On the press frame the down handler already makes one step; UpdateAmountDuringHold
            // then returns because the hold delay has not yet passed.
            if (_inputService.GetButtonDown(172))
            {
                OnPurchaseLessButtonDown();
            }

            if (_purchaseLessButtonDown)
            {
                UpdateAmountDuringHold(DecreaseAmount);
            }

            // Releasing this button ends the frame's handling, so the other step button is not
            // checked until the next frame.
            if (_inputService.GetButtonUp(172))
            {
                OnPurchaseLessButtonUp();
                return;
            }

            if (_inputService.GetButtonDown(171))
            {
                OnPurchaseMoreButtonDown();
            }

            if (_purchaseMoreButtonDown)
            {
                UpdateAmountDuringHold(IncreaseAmount);
            }

            if (_inputService.GetButtonUp(171))
            {
                OnPurchaseMoreButtonUp();
            }
        }

        private static int ParseStringToCents(string value)
        {
            // After cleaning, the string is parsed with the invariant culture. For example, a
            // cleaned "12.34" gives 1234 cents, and the cast to int drops any fraction of a cent,
            // so "1.999" gives 199.
            value = CardReader.CleanMoneyInputString(value);

            // Try to parse the money string into a decimal
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var amount))
            {
                // Calculate the total cents by multiplying by 100
                return (int)(amount * 100);
            }

            // On a failed parse, TryParse leaves amount at zero, so after the warning the method
            // returns 0.
            SLog.Warn("Invalid money format " + "\n" +
                      "cleanedValue:  [" + value + "] \n" +
                      $"parsedDecimal: [{amount}] \n" +
                      $"resultCents:   [{(int)(amount * 100)}]");

            return (int)(amount * 100);
        }

        public void OnPriceValueChanged(string value)
        {
            // Only typed input is parsed. With other input types the step methods have already
            // changed the price and rewritten the field, so only the profit is refreshed here.
            if (_inputService.LastUsedInputType == InputType.MouseAndKeyboard)
            {
                _currentPriceInCents = ParseStringToCents(value);
            }

            UpdateProfit();

            if (_inputService.LastUsedInputType == InputType.MouseAndKeyboard)
            {
                // The typing sound plays only for mouse and keyboard; button steps play their own
                // throttled sound in PlaySoundWithCooldown.
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Price Dialog/Update Price", true);
            }
        }

        public void Show(ShelfCompartmentInStore shelfCompartmentInStore)
        {
            // The compartment must be stored before opening, because OnOpen reads it to resolve
            // the article.
            _shelfCompartmentInStore = shelfCompartmentInStore;
            _dialog.Open();
        }

        public void Back()
        {
            // Sends only the RPC; the dialog is closed through Close, which
            // PriceArticleActivity.StopForPlayer calls.
            _playerManager.GetLocalPlayer().GetComponent<PlayerShelfRPC>().RPC_Back(_shelfCompartmentInStore);
        }

        public void Close()
        {
            _dialog.Close();
        }

        public void Confirm()
        {
            // Sends the current cents as they stand, including 0 after an unparseable entry, and
            // leaves the dialog open.
            _playerManager.GetLocalPlayer().GetComponent<PlayerShelfRPC>().RPC_SetPrice(_shelfCompartmentInStore,
                _currentPriceInCents);
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Price Dialog/Confirm Price", true);
        }

        public void OnOpen()
        {
            if (!_shelfCompartmentInStore)
            {
                return;
            }

            // The compartment holds a byte id, which is turned into the string id that
            // ContentProvider looks up. Without a compartment or a matching article, the texts
            // keep their previous values.
            _article = _contentProvider.GetArticle(IdParsingExtensionMethods.ToArticleStringId(_shelfCompartmentInStore
                .ArticleByteId));

            if (!_article)
            {
                return;
            }

            articleText.text = _contentLocalization.ResolveShopItemName(_article);

            // These calls must come after _article is assigned, since both return early while it
            // is null.
            OnPurchasePriceChanged();
            OnMarketPriceChanged();

            // The starting value is the saved price for this article, or its daily purchase price
            // if none is set, through the fallback in Pricing.GetPriceFor.
            _currentPriceInCents = Pricing.Instance.GetPriceFor(IdParsingExtensionMethods.ToArticleByteId(_article.GetId()));
            
            priceInputField.text = Money.FormatWithoutSymbol(_currentPriceInCents);

            AutoSelectInputFieldWhenReady(_inputService.LastUsedInputType);
        }

        private IEnumerator FocusInputFieldWhenVisible()
        {
            // Focusing waits until the dialog is fully shown plus a further 0.1 seconds, then
            // checks the input type again, because the player may have switched devices in the
            // meantime.
            yield return new WaitUntil(() => _dialog && _dialog.IsCompletelyVisible());
            yield return new WaitForSeconds(0.1f);
            
            if (_inputService.LastUsedInputType == InputType.MouseAndKeyboard)
            {
                priceInputField.ActivateInputField();
            }
        }

        public void OnClose()
        {
        }

        private void OnPurchaseMoreButtonDown()
        {
            _purchaseMoreButtonDown = true;
            // Each press makes one step at once and restarts the hold delay measured in
            // UpdateAmountDuringHold.
            _shopButtonDownTimeStamp = Time.realtimeSinceStartup;

            IncreaseAmount();
        }

        private void OnPurchaseMoreButtonUp()
        {
            _purchaseMoreButtonDown = false;
            // Resetting here means the next hold starts again at the slow repeat rate.
            _currentStepTime = autoAmountStepTime;

            // A plain press and release makes one step; only after repeating has run does the
            // release add one more step.
            if (!_autoAmountWasUsed)
            {
                return;
            }

            IncreaseAmount();
            _autoAmountWasUsed = false;
        }

        private void OnPurchaseLessButtonDown()
        {
            _purchaseLessButtonDown = true;
            _shopButtonDownTimeStamp = Time.realtimeSinceStartup;

            DecreaseAmount();
        }

        private void OnPurchaseLessButtonUp()
        {
            _purchaseLessButtonDown = false;
            _currentStepTime = autoAmountStepTime;

            if (!_autoAmountWasUsed)
            {
                return;
            }

            DecreaseAmount();
            _autoAmountWasUsed = false;
        }

        /// <summary>
        /// Repeats start only after the button has been held longer than startAutoAmountDuration
        /// (0.5 s by default). After that, one repeat fires each time _currentStepTime has passed
        /// since the last repeat.
        /// </summary>
        private void UpdateAmountDuringHold(Action updateMethod)
        {
            if (Time.realtimeSinceStartup - _shopButtonDownTimeStamp <= startAutoAmountDuration)
            {
                return;
            }

            if (Time.realtimeSinceStartup - _autoAmountLastPurchaseTimeStamp <= _currentStepTime)
            {
                return;
            }

            // Each repeat shortens the next wait by 3 percent, so after a reset to the default
            // 0.10 s the waits run 0.10, 0.097, about 0.094 seconds and so on, and holding speeds
            // up.
            _currentStepTime *= 0.97f;

            updateMethod();

            _autoAmountWasUsed = true;
            _autoAmountLastPurchaseTimeStamp = Time.realtimeSinceStartup;
        }

        private void IncreaseAmount()
        {
            // Increases have no upper limit.
            _currentPriceInCents++;
            PlaySoundWithCooldown();
            UpdateTexts();
        }

        private void DecreaseAmount()
        {
            // The price does not go below zero; at zero a decrease does nothing, not even play a
            // sound.
            if (_currentPriceInCents <= 0)
            {
                return;
            }

            _currentPriceInCents--;
            PlaySoundWithCooldown();
            UpdateTexts();
        }
        
        private void PlaySoundWithCooldown()
        {
            // Uses scaled Time.time, while the hold timing uses real time. With the default 0.2 s
            // cooldown and 0.1 s steps, about every second step plays the sound.
            if (Time.time - _lastSoundPlayTime >= controllerSoundCooldown)
            {
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Price Dialog/Change Amount", true);
                _lastSoundPlayTime = Time.time;
            }
        }

        private void UpdateTexts()
        {
            // Keeps the field in step with button changes; the text is formatted without the
            // currency symbol.
            priceInputField.text = Money.FormatWithoutSymbol(_currentPriceInCents);
        }

        public void OnInputTypeChanged(InputType inputType)
        {
            AutoSelectInputFieldWhenReady(inputType);
        }

        private void AutoSelectInputFieldWhenReady(InputType inputType)
        {
            if (inputType == InputType.MouseAndKeyboard)
            {
                // Stopping earlier coroutines keeps only one pending focus request when the input
                // type changes repeatedly. With other input types, the field is deactivated
                // instead.
                StopAllCoroutines();
                StartCoroutine(FocusInputFieldWhenVisible());
            } else
            {
                priceInputField.DeactivateInputField();
            }
        }
    }
}
