/*
 * Shows the details panel for the selected loan and lets the player take it. The selected LoanItem
 * is a networked property, so each peer redraws the panel when it changes. It also redraws on shop
 * level change signals, language changes and loan data updates. The text comes from one of three
 * description builders, picked by the loan's state. The id of the last non-null selection is kept
 * so the authority can select that loan again after ResetSelection has cleared it. Taking a loan
 * is forwarded as an RPC on the local player.
 */
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._computer._loan_application._loan_description;
using _scripts._by_scene._store._computer._shop_application._shop_item_details;
using _scripts._by_scene._store._invoices._cost_calculation;
using _scripts._by_scene._store._loans;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._shop_level;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleLogging;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._store._computer._loan_application
{
    public class LoanItemDetails : ItemDetails, ILocalized
    {
        [SerializeField] private Case noLoanItemSelected;
        [SerializeField] private Case loanItemSelected;

        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descriptionText;

        [SerializeField] private Button takeLoanButton;

        /// <summary>
        /// Each change, including being set to null, calls OnLoanItemChanged on every peer.
        /// </summary>
        [Networked]
        [OnChangedRender(nameof(OnLoanItemChanged))]
        public LoanItem LoanItem { get; set; }

        /// <summary>
        /// Updated only when the selection is non-null, so it outlives ResetSelection and is what
        /// ShowLastSelectedLoanItem searches for.
        /// </summary>
        private string _idOfLastSelectedLoan;


        [Inject] private SignalBus _signalBus;
        [Inject] private InputService _inputService;

        /// <summary>
        /// Debug logs are written only when this flag is true. A static bool starts out false.
        /// </summary>
        private static bool LOGS_ENABLED;


        /// <summary>
        /// Calls the change handler once by hand so the panel matches the current networked value
        /// before any change arrives.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            OnLoanItemChanged();
            _signalBus.Subscribe<ShopLevelChangedSignal>(OnShopLevelChanged);
        }

        private void OnShopLevelChanged()
        {
            UpdateUi();
        }

        /// <summary>
        /// Input is ignored while nothing is selected, because TakeLoan reads LoanItem.LoanData
        /// directly.
        /// </summary>
        protected override void EvaluateInput()
        {
            if (LoanItem == null)
            {
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.UseActionOnLicense))
            {
                TakeLoan();
            }
        }

        /// <summary>
        /// The UI is redrawn before the remembered id is updated, and a null selection leaves the
        /// previous id in place.
        /// </summary>
        private void OnLoanItemChanged()
        {
            if (LOGS_ENABLED)
            {
                SLog.Debug("LoanItemChanged Event Triggered \n" +
                           $"LoanItem: [{LoanItem}] \n" +
                           $"_idOfLastSelectedLoan: [{_idOfLastSelectedLoan}]");
            }

            UpdateUi();

            if (LoanItem != null)
            {
                _idOfLastSelectedLoan = LoanItem.LoanData.LoanId.Value;
                if (LOGS_ENABLED)
                {
                    SLog.Debug("LoanItem Updated \n" +
                               $"New _idOfLastSelectedLoan: [{_idOfLastSelectedLoan}]");
                }
            }
        }

        /// <summary>
        /// Treats an uninitialized panel the same as having no selection. In both cases it clears
        /// highlights and shows the empty case.
        /// </summary>
        private void UpdateUi()
        {
            var nothingSelected = !IsInitialized() || LoanItem == null;
            if (nothingSelected)
            {
                DeselectAllImmediate();
                noLoanItemSelected.ShowImmediate();
                loanItemSelected.HideImmediate();
                return;
            }

            // The take button is shown only when the loan reports itself as available.
            if (LoanItem.LoanData.IsAvailable())
            {
                takeLoanButton.gameObject.SetActive(true);
            }
            else
            {
                takeLoanButton.gameObject.SetActive(false);
            }

            noLoanItemSelected.HideImmediate();
            loanItemSelected.ShowImmediate();
            UpdateNameText();

            // Descriptions are chosen in priority order. An active loan wins even if the shop
            // level is too low, and the normal offer text appears only when neither case applies.
            var description = "";
            if (LoanItem.LoanData.LoanIsAlreadyActive())
            {
                description = new LoanAlreadyActiveDescription().BuildFromLoanItem(contentProvider, LoanItem.LoanData);
            }
            else if (!LoanItem.LoanData.ShopLevelIsSufficient())
            {
                description = new LoanUnavailableDescription().BuildFromLoanItem(contentProvider, LoanItem.LoanData);
            }
            else
            {
                description = new LoanDescription().BuildFromLoanItem(contentProvider, LoanItem.LoanData);
            }

            descriptionText.text = description;

            // Highlights the selected item after the text is filled in.
            Select(LoanItem);
        }

        private void UpdateNameText()
        {
            var loanId = LoanItem.LoanData.LoanId.Value;
            var loan = contentProvider.GetLoanById(loanId);
            nameText.text = contentLocalization.ResolveLoanName(loan) ?? "";
        }

        /// <summary>
        /// Only the authority can clear the networked selection. Clearing it triggers the null
        /// branch of UpdateUi on every peer.
        /// </summary>
        public void ResetSelection()
        {
            if (!HasStateAuthority)
            {
                if (LOGS_ENABLED)
                {
                    SLog.Debug("ResetSelection Called Without State Authority \n" +
                               $"HasStateAuthority: [{HasStateAuthority}]");
                }

                return;
            }

            if (LOGS_ENABLED)
            {
                SLog.Debug("ResetSelection Called With State Authority \n" +
                           $"Previous LoanItem: [{LoanItem}]");
            }

            LoanItem = null;

            if (LOGS_ENABLED)
            {
                SLog.Debug("LoanItem Reset to null \n" +
                           $"Current LoanItem: [{LoanItem}]");
            }
        }

        /// <summary>
        /// Leaves without sending when the loan is unavailable, which matches the hidden button.
        /// Otherwise it asks the local player's PlayerShopRPC to take the loan.
        /// </summary>
        public void TakeLoan()
        {
            var loanIsAvailable = LoanItem.LoanData.IsAvailable();
            if (!loanIsAvailable)
            {
                return;
            }

            var playerShopRpc = fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>();
            playerShopRpc.RPC_TakeLoan(LoanItem);
        }

        /// <summary>
        /// Runs only on the authority and only when a previous selection is remembered and a parent
        /// LoanApplication exists. Otherwise nothing changes.
        /// </summary>
        public void ShowLastSelectedLoanItem()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            if (string.IsNullOrEmpty(_idOfLastSelectedLoan))
            {
                return;
            }

            var loanApplication = GetComponentInParent<LoanApplication>();
            if (loanApplication == null)
            {
                return;
            }

            // Looks for a child LoanItem that still exists, has a network Object and has the
            // remembered LoanId. If none matches, the selection stays as it is.
            var loanItem = loanApplication
                .GetComponentsInChildren<LoanItem>()
                .ToList()
                .Find(l => l && l.Object && l.LoanData.LoanId.Value == _idOfLastSelectedLoan);
            if (loanItem == null)
            {
                return;
            }

            LoanItem = loanItem;
        }

        public void OnLanguageHasChanged()
        {
            UpdateUi();
        }

        public void InformAboutLoanDataChange()
        {
            UpdateUi();
        }

        GameObject ILocalized.gameObject => gameObject;
    }
}
