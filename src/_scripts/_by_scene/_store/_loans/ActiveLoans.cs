/*
 * Keeps the server's list of active loans, saves it through Persistence and turns due loans into
 * daily invoices. Only the server loads saved loans and listens for hour changes. At hour 9, each
 * loan whose next invoice day has arrived gets one invoice through DailyInvoices, moves that day
 * forward by one and loses one remaining payment. Loans with no payments left are dropped and the
 * rest are saved again. ActiveLoansUpdatedSignal reports the load, each addition and each batch of
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._loan_application;
using _scripts._by_scene._store._invoices;
using _scripts._by_scene._store._time;
using _scripts._save_system;
using JetBrains.Annotations;
using Produktivkeller.SimpleLogging;
using Zenject;
using Day = _scripts._by_scene._store._time.Day;

namespace _scripts._by_scene._store._loans
{
    public class ActiveLoans : MonoBehaviourInStore
    {
        private static bool LOGS_ENABLED = true;

        [Inject] private SignalBus _signalBus;
        [Inject] private Persistence _persistence;
        [Inject] private FusionCore _fusionCore;
        
        /// <summary>
        /// Loaded only on the server. GetActiveLoan and GetLoanForInvoiceGuid call Find on it, so
        /// they need LoadActiveLoans to have run first.
        /// </summary>
        private List<ActiveLoan> _activeLoans;
        public static ActiveLoans Instance { get; private set; }

        protected override void OnInitializeInStore()
        {
            Instance = this;
            
            if (!_fusionCore.IsServer)
                return;
            
            LoadActiveLoans();
            _signalBus.Subscribe<HourChangedSignal>(OnHourChanged);
        }
        
        private void OnHourChanged()
        {
            if (!_fusionCore.IsServer)
                return;
            
            // Same hour rule as DailyInvoices: any value from 540 to 599 minutes truncates to 9.
            var hour = (int)(Time.Instance.MinutesSinceMidnight / 60f);
            if (hour != 9)
                return;

            GenerateInvoicesForLoans();
            if (LOGS_ENABLED)
                SLog.Debug("Generated invoices for active loans.");
        }

        private void LoadActiveLoans()
        {
            if (LOGS_ENABLED)
                SLog.Debug("LoadActiveLoans called");

            var activeLoansFromPersistence = _persistence.GetActiveLoans();
            // Copied into a List so loans can be added and removed in memory.
            _activeLoans = activeLoansFromPersistence.ToList();
            _signalBus.Fire(new ActiveLoansUpdatedSignal());
        }

        public void AddActiveLoan(LoanData loanData)
        {
            if (LOGS_ENABLED)
                SLog.Debug("AddActiveLoan called");

            // The start day is written into the LoanData and into the ActiveLoan, and the next
            // invoice day is set to tomorrow. A loan taken on day 4 is first invoiced at hour 9 of
            // day 5, with a new four-character id as its invoice guid.
            loanData.StartDay = Day.Instance.DayValue;
            // Erstelle eine neue ActiveLoan-Instanz, um die zusätzlichen Informationen zu speichern.
            var activeLoan = new ActiveLoan(loanData, Day.Instance.DayValue, Day.Instance.DayValue + 1, InvoiceGuidGenerator.GenerateGuid());
            _activeLoans.Add(activeLoan);
            
            // Only the new loan is added to Persistence; the whole list is not rewritten.
            _persistence.AddActiveLoan(activeLoan);
            
            if (LOGS_ENABLED)
                SLog.Debug("Active loan added and persisted.");

            _signalBus.Fire(new ActiveLoansUpdatedSignal());
        }
        
        [CanBeNull]
        public ActiveLoan GetActiveLoan(string loanId)
        {
            // Matches on the LoanId's Value and returns null when no loan matches.
            return _activeLoans.Find(loan => loan.GetLoanData().LoanId.Value == loanId);
        }
        
        [CanBeNull]
        public ActiveLoan GetLoanForInvoiceGuid(string guid)
        {
            // Returns the loan whose stored invoice guid equals the given guid, or null when none
            // does.
            return _activeLoans.Find(loan => loan.guidOfMostRecentInvoice == guid);
        }

        private void GenerateInvoicesForLoans()
        {
            if (LOGS_ENABLED)
                SLog.Debug("GenerateInvoicesForLoans called");
            
            bool invoiceGenerated = false;

            // Snapshotted with ToList so fully repaid loans can be removed from _activeLoans
            // inside the loop. Using <= means a loan whose day has already passed is still picked
            // up.
            var activeLoansToGenerateInvoices = _activeLoans.Where(activeLoan => activeLoan.dayOfNextInvoice <= Day.Instance.DayValue).ToList();
            foreach (var activeLoan in activeLoansToGenerateInvoices)
            {
                if (LOGS_ENABLED)
                    SLog.Debug($"Generating invoice for loan {activeLoan.GetLoanData().LoanId}");

                // AddLoanInvoice reads dayOfNextInvoice and the loan data before the updates
                // below, so the invoice is due on the day just reached.
                DailyInvoices.Instance.AddLoanInvoice(activeLoan);
                
                // Advancing by a single day means a loan that is several days behind stays due on
                // later days and gets one invoice per run until it catches up.
                activeLoan.dayOfNextInvoice += 1;
                // For example, 3 remaining payments become 2, stored in a newly built LoanData.
                activeLoan.UpdateLoanData(ReduceRemainingPayments(activeLoan.GetLoanData()));
                
                // The saved entry is removed first and, if payments remain, added back with the
                // new values, so Persistence ends up holding the updated loan.
                _persistence.RemoveActiveLoan(activeLoan);
                
                // At 0 or fewer payments the loan is also removed from memory; its saved entry is
                // already gone.
                if (activeLoan.GetLoanData().RemainingPayments <= 0)
                {
                    _activeLoans.Remove(activeLoan);
                    if (LOGS_ENABLED)
                        SLog.Debug($"Loan {activeLoan.GetLoanData().LoanId} fully repaid and removed from active loans.");
                }
                else
                {
                    _persistence.AddActiveLoan(activeLoan);
                    if (LOGS_ENABLED)
                        SLog.Debug($"Loan {activeLoan.GetLoanData().LoanId} updated and persisted with next payment day {activeLoan.dayOfNextInvoice}.");
                }

                invoiceGenerated = true;
            }

            // One signal covers the whole batch, and no signal fires when no loan was due.
            if (invoiceGenerated)
            {
                _signalBus.Fire(new ActiveLoansUpdatedSignal());
                if (LOGS_ENABLED)
                    SLog.Debug("Active loans updated signal fired.");
            }
        }
        
        /// <summary>
        /// LoanData is rebuilt field by field with one payment fewer, keeping LoanHasBeenTaken so
        /// the saved loan still counts as taken.
        /// </summary>
        private LoanData ReduceRemainingPayments(LoanData oldLoanData)
        {
            var updatedLoanData = new LoanData
            {
                LoanHasBeenTaken = oldLoanData.LoanHasBeenTaken,
                LoanId = oldLoanData.LoanId,
                RequiredShopLevel = oldLoanData.RequiredShopLevel,
                InterestRateInPercent = oldLoanData.InterestRateInPercent,
                AmountInCents = oldLoanData.AmountInCents,
                StartDay = oldLoanData.StartDay,
                RemainingPayments = oldLoanData.RemainingPayments - 1
            };
            return updatedLoanData;
        }
    }
}
