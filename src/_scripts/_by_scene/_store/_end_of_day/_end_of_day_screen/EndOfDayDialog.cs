/*
 * Shows the end-of-day summary dialog and lets the host close it to start the next day.
 * UpdateVisibility opens or closes the dialog from Time.Instance.EndOfDayScreenIsVisible. On
 * clients it hides every continue control and shows a waiting-for-host hint, so only the host can
 * press continue. Apply stores the day's statistics and fills every text field, and a language
 * change refills them. OnOpen and OnClose hide and restore the first-person pointer, block and
 * allow the menu key, and save and restore the cursor lock state.
 */
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._menu;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._time;
using _scripts._sub_brand;
using _scripts._ui._dialog;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using TMPro;
using UnityEngine;
using Zenject;
using Mathf = UnityEngine.Mathf;
using Time = _scripts._by_scene._store._time.Time;

namespace _scripts._by_scene._store._end_of_day._end_of_day_screen
{
    public class EndOfDayDialog : MonoBehaviourInStore, IDialogCallbacks, ILocalized
    {
        [SerializeField] private List<GameObject> continueControls;
        [SerializeField] private GameObject waitingForHostHint;
        [SerializeField] private TMP_Text dayText;
        [SerializeField] private TMP_Text xpText;
        [SerializeField] private TMP_Text shopLevelText;
        [SerializeField] private TMP_Text customersText;
        [SerializeField] private TMP_Text articleNotFoundText;
        [SerializeField] private TMP_Text articleTooExpensiveText;
        [SerializeField] private TMP_Text incomeText;
        [SerializeField] private TMP_Text adRevenueText;
        [SerializeField] private TMP_Text articleCostText;
        [SerializeField] private TMP_Text workerCostText;
        [SerializeField] private TMP_Text furnitureCostText;
        [SerializeField] private TMP_Text extensionCostText;
        [SerializeField] private TMP_Text invoicedCostsText;
        [SerializeField] private TMP_Text invoiceLateFeesText;
        [SerializeField] private TMP_Text profitText;
        
        [Inject] private InputService _inputService;
        [Inject] private FusionCore _fusionCore;
        [Inject] private FirstPersonPointer _firstPersonPointer;
        [Inject] private OpenMenuByKeyWhenAllowed _openMenuByKeyWhenAllowed;

        private Dialog _dialog;
        /// <summary>
        /// Null until Apply is first called, so a language change before then leaves the texts
        /// untouched.
        /// </summary>
        private EndOfDayStatistics? _endOfDayStatistics;
        /// <summary>
        /// Captured in OnOpen before the cursor is unlocked, so OnClose can return the cursor to
        /// the lock state it had before the dialog.
        /// </summary>
        private bool _wasCursorLockedBeforeOpening;

        protected override void OnInitializeInStore()
        {
            _dialog = GetComponent<Dialog>();
            
            UpdateVisibility();

            if (SubBrandProvider.SubBrand == SubBrand.PetShop)
            {
                // The pet-shop sub brand has no advertising, so the whole ad-revenue row, the
                // parent of the text, is hidden.
                adRevenueText.transform.parent.gameObject.SetActive(false);
            }
        }

        protected override void OnUpdate()
        {
            // Continue input is read only when the dialog is fully visible and at least one
            // continue control is active. Clients have every control disabled, so this never fires
            // for them.
            if (!_dialog.IsCompletelyVisible() || continueControls.All(c => !c.activeInHierarchy))
            {
                return;
            }
            
            if (_inputService.GetButtonDown(RewiredConsts.Action.EndOfDayContinue))
            {
                Continue();
            }
        }

        public void Continue()
        {
            GetComponent<Dialog>().Close();
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/End of Day/Rooster", true);
            // Tells Time that the host has closed the end-of-day screen.
            Time.Instance.OnHostClosesEndOfDayScreen();
        }

        public void OnOpen()
        {
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/End of Day/Applause", true);
            _firstPersonPointer.gameObject.SetActive(false);
            // Read before the delayed unlock below, otherwise the saved state would always be
            // unlocked.
            _wasCursorLockedBeforeOpening = _inputService.IsCursorLocked();
            _openMenuByKeyWhenAllowed.DoNotOpenMenu();
            // The cursor is unlocked one second after opening.
            StartCoroutine(Coroutines.InvokeAction(()=>{ _inputService.Unlock(); }, 1.0f));
        }

        public void OnClose()
        {
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Common/Confirm Button/Select", true);
            _openMenuByKeyWhenAllowed.AllowOpenMenu();
            _firstPersonPointer.gameObject.SetActive(true);

            // If the cursor was locked before opening, it is locked again. Otherwise it is
            // explicitly unlocked, since the menu and pointer state changed while the dialog was
            // open.
            if (_wasCursorLockedBeforeOpening)
            {
                _inputService.Lock();
                return;
            }
            
            _inputService.Unlock();
        }

        public void UpdateVisibility()
        {
            if (!IsInitialized())
            {
                return;
            }

            if (!Time.Instance)
            {
                // With no Time instance the screen can never be due, so any open dialog is closed.
                _dialog.CloseIfOpen();
                return;
            }

            if (Time.Instance.EndOfDayScreenIsVisible)
            {
                _dialog.OpenIfClosed();

                // On the server the continue controls are left as they are. They were last enabled
                // when the screen was hidden.
                if (!_fusionCore.IsServer)
                {
                    DoNotAllowClientToCloseThis();
                }
            }
            else
            {
                _dialog.CloseIfOpen();

                // Re-enabling the controls on every hide means the next open on the host starts
                // with them active, and a client only loses them while the screen is open.
                AllowClientToCloseThis();
            }
        }

        private void DoNotAllowClientToCloseThis()
        {
            foreach (var c in continueControls)
            {
                c.SetActive(false);
            }
            waitingForHostHint.SetActive(true);
        }

        private void AllowClientToCloseThis()
        {
            foreach (var c in continueControls)
            {
                c.SetActive(true);
            }
            waitingForHostHint.SetActive(false);
        }

        public void Apply(EndOfDayStatistics endOfDayStatistics)
        {
            _endOfDayStatistics = endOfDayStatistics;
            UpdateUi();
        }

        public void OnLanguageHasChanged()
        {
            UpdateUi();
        }

        private void UpdateUi()
        {
            if (!_endOfDayStatistics.HasValue)
            {
                return;
            }

            var endOfDayStatistics = _endOfDayStatistics.Value;

            dayText.text = string.Format(LocalizationService.Instance.ResolveLocalizationKey("end-of-day-screen.day"), endOfDayStatistics.Day);
            xpText.text = string.Format(LocalizationService.Instance.ResolveLocalizationKey("end-of-day-dialog.entry.xp.value"), endOfDayStatistics.Xp);

            // A shop level of 0 shows a dash; any other value shows as a positive "+ n", for
            // example 2 becomes "+ 2".
            if (endOfDayStatistics.ShopLevel == 0)
            {
                shopLevelText.text = "-";
            }
            else
            {
                shopLevelText.text = ColorText.Positive($"+ {endOfDayStatistics.ShopLevel}");
            }

            customersText.text = endOfDayStatistics.Customers.ToString();
            // A count of zero shows a dash in the positive colour; any other count shows in the
            // negative colour.
            if (endOfDayStatistics.ArticlesNotFound == 0)
            {
                articleNotFoundText.text = ColorText.Positive("-");
            }
            else
            {
                articleNotFoundText.text = ColorText.Negative($"{endOfDayStatistics.ArticlesNotFound}");
            }
            
            if (endOfDayStatistics.ArticlesTooExpensive == 0)
            {
                articleTooExpensiveText.text = ColorText.Positive("-");
            }
            else
            {
                articleTooExpensiveText.text = ColorText.Negative($"{endOfDayStatistics.ArticlesTooExpensive}");
            }

            // Income rows get "+ " and the positive colour, and cost rows get "- " and the
            // negative colour. For example, costs of 1250 show "- " followed by Money.Format(1250)
            // in red.
            ShowDashOrColoredValue(incomeText, endOfDayStatistics.Income, true);
            ShowDashOrColoredValue(adRevenueText, endOfDayStatistics.AdvertisementEarnings, true);
            ShowDashOrColoredValue(articleCostText, endOfDayStatistics.ArticleCosts, false);
            ShowDashOrColoredValue(workerCostText, endOfDayStatistics.WorkerCosts, false);
            ShowDashOrColoredValue(furnitureCostText, endOfDayStatistics.FurnitureCosts, false);
            ShowDashOrColoredValue(extensionCostText, endOfDayStatistics.ExtensionCosts, false);
            ShowDashOrColoredValue(invoicedCostsText, endOfDayStatistics.InvoicedCosts, false);
            ShowDashOrColoredValue(invoiceLateFeesText, endOfDayStatistics.InvoiceLateFees, false);
            // A profit of exactly 0 counts as positive and shows "+ " followed by the formatted
            // zero. A profit of -500 shows "- " followed by Money.Format(500) in the negative
            // colour.
            var isPositive = endOfDayStatistics.Profit >= 0;
            profitText.text = ColorText.Color((isPositive ? "+ " : "- ") + Money.Instance.Format(Mathf.Abs(endOfDayStatistics.Profit)), isPositive);
        }
        
        /// <summary>
        /// The sign and colour come only from usePositiveColor, not from the sign of cents, which
        /// is passed to Money.Format unchanged. Only 0 is replaced by a dash.
        /// </summary>
        private void ShowDashOrColoredValue(TMP_Text text, int cents, bool usePositiveColor)
        {
            if (cents == 0)
            {
                text.text = "-";
            }
            else
            {
                var sign = usePositiveColor ? "+ " : "- ";
                text.text = ColorText.Color(sign + Money.Instance.Format(cents), usePositiveColor);
            }
        }
        
        public bool IsHidden()
        {
            return _dialog.IsHidden();
        }
    }
}
