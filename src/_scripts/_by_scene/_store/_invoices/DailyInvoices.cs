/*
 * Holds the store's list of open invoices, creates rent and loan invoices on the server, and keeps
 * that list saved and announced. Every peer starts with an empty list, but only the server loads
 * saved invoices, listens for hour changes and builds the scheduler. At hour 9 the server asks the
 * scheduler whether rent is due, prices it through the calculator and appends it, while loan
 * invoices arrive through AddLoanInvoice. Each change to the list is written to persistence and
 * fires DailyInvoicesChangedSignal, and each new invoice is also announced to every player by RPC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._invoices_application;
using _scripts._by_scene._store._invoices._cost_calculation;
using _scripts._by_scene._store._loans;
using _scripts._by_scene._store._time;
using _scripts._save_system;
using Produktivkeller.SimpleLogging;
using JaldaLor.ShopSimulatorModding.License;
using Zenject;


namespace _scripts._by_scene._store._invoices
{
    public class DailyInvoices : MonoBehaviourInStore
    {
        [Inject] private SignalBus _signalBus;
        [Inject] private PlayerManager _playerManager;
        [Inject] private FusionCore _fusionCore;
        [Inject] private Persistence _persistence;

        private static DailyInvoices _instance;
        private List<Invoice> _dailyInvoices;
        private InvoiceScheduler _invoiceScheduler;
        private InvoiceCalculator _invoiceCalculator;
        
        /// <summary>
        /// Set on every peer in OnInitializeInStore so other store code, such as ActiveLoans, can
        /// reach this component; it is null until that runs.
        /// </summary>
        public static DailyInvoices Instance { get; private set; }

        protected override void OnInitializeInStore()
        {
            Instance = this;
            
            // Created before the server check, so on clients All() returns an empty list rather
            // than null.
            _dailyInvoices = new List<Invoice>();
            _invoiceCalculator = new InvoiceCalculator();
            
            if (!_fusionCore.IsServer)
                return;
            
            LoadDailyInvoices();
            _signalBus.Subscribe<HourChangedSignal>(OnHourChanged);
            
            // Only the server gets a scheduler; clients never reach the code that uses it because
            // OnHourChanged returns early for them.
            _invoiceScheduler = new InvoiceScheduler(_persistence);
        }
        
        private void LoadDailyInvoices()
        {
            // Saved entries are rebuilt as new Invoice objects from their stored amount, schedule
            // days, type and guid.
            var invoicesFromPersistency = InvoiceDataExtensions.ToInvoiceData(_persistence.GetDailyInvoices());
            foreach (var invoice in invoicesFromPersistency)
            {
                var schedule = new InvoiceSchedule(invoice.DayOfInvoice, invoice.DayDue, invoice.DayOfPreviousInvoice);
                var invoiceInstance = new Invoice(invoice.AmountDue, schedule, invoice.InvoiceType, invoice.InvoiceGuid.ToString());
                _dailyInvoices.Add(invoiceInstance);
            }
            
            // When nothing was saved no signal fires, so listeners only hear about a load that
            // actually added invoices.
            if (invoicesFromPersistency.Count > 0)
                _signalBus.Fire(new DailyInvoicesChangedSignal());
        }

        /// <summary>
        /// Rewrites the whole saved invoice list from memory on every call, flattening each
        /// invoice's schedule into three day fields.
        /// </summary>
        private void PersistDailyInvoices()
        {
            var invoicesAsDataToPersist = _dailyInvoices.Select(invoice => new InvoiceData
            {
                CreatorId = invoice.GetCreatorId(),
                DayOfInvoice = invoice.GetSchedule().dayOfInvoice,
                DayOfPreviousInvoice = invoice.GetSchedule().dayOfPreviousInvoice,
                DayDue = invoice.GetSchedule().dueDay,
                AmountDue = invoice.GetAmountDue(),
                InvoiceType = invoice.GetInvoiceType(),
                InvoiceGuid = invoice.GetGuid()
            }).ToList();
            
            _persistence.SetDailyInvoices(invoicesAsDataToPersist.ToSerializable());
        }

        private void OnHourChanged()
        {
            if (!_fusionCore.IsServer)
                return;
                
            // The hour is the truncated minutes divided by 60; for example, 545 minutes gives
            // 9.08, which casts to 9.
            var hour = (int) (Time.Instance.MinutesSinceMidnight / 60f);
            // Rent is only considered at the ninth hour; the scheduler then decides whether an
            // invoice is actually due that day.
            if (hour != 9)
                return;
            
            SLog.Debug($"Conditions met for creating invoices. \n" + 
                "DayValue: [" + Day.Instance.DayValue + "] \n" +
                "TriggerHour: [" + hour + "] \n" +
                "Initiating AddInvoicesForToday.");
            
            
            CheckScheduleAndCreateRentInvoice();
        }

        /// <summary>
        /// Returns the live list itself. A caller that keeps it sees invoices added later, but not
        /// changes made after RemovePaidInvoice swaps in a new list.
        /// </summary>
        public List<Invoice> All()
        {
            return _dailyInvoices;
        }

        /// <summary>
        /// Server-only. Drops every invoice with a matching guid, so duplicates go together. An
        /// unknown guid still causes a save and a change signal.
        /// </summary>
        public void RemovePaidInvoice(string guid)
        {
            if (!_fusionCore.IsServer)
                return;
            
            _dailyInvoices = _dailyInvoices.Where(invoice => invoice.GetGuid() != guid).ToList();
            PersistDailyInvoices();
            _signalBus.Fire(new DailyInvoicesChangedSignal());
        }
        
        /// <summary>
        /// Validates the rent schedule, builds and records the invoice, then advances the schedule.
        /// When validation fails the method returns before UpdateSchedule, leaving the schedule
        /// untouched.
        /// </summary>
        private void CheckScheduleAndCreateRentInvoice()
        {
            if (!_invoiceScheduler.ValidateScheduleAndCheckIfAnInvoiceShouldBeCreated(InvoiceType.Rent))
                return;
            
            var schedule = _invoiceScheduler.GetSchedule(InvoiceType.Rent);
            SLog.Debug($"Fetched invoice schedule for Rent. \n" + 
                $"DayOfInvoice: [{schedule.dayOfInvoice}] \n" + 
                $"DueDay: [{schedule.dueDay}] \n" + 
                $"DayOfPreviousInvoice: [{schedule.dayOfPreviousInvoice}]");
            
            // Each new rent invoice gets a fresh random four-character id.
            var guid = InvoiceGuidGenerator.GenerateGuid();
            var amountDue = _invoiceCalculator.ComputeAmountDue(InvoiceType.Rent, schedule);
            SLog.Debug($"Generated invoice details. \nguid: [{guid}] \n" + $"amountDue: [{amountDue}]");
            AddInvoice(InvoiceType.Rent, guid, schedule, amountDue);
            
            _invoiceScheduler.UpdateSchedule(InvoiceType.Rent);
        }

        /// <summary>
        /// Server-only. The invoice takes the loan's guidOfMostRecentInvoice as its guid, so
        /// ActiveLoans.GetLoanForInvoiceGuid can find the loan from a paid invoice.
        /// </summary>
        public void AddLoanInvoice(ActiveLoan activeLoan)
        {
            if (!_fusionCore.IsServer)
                return;
            
            // Issued on the loan's start day and due on its current dayOfNextInvoice, with 0 as
            // the previous-invoice day; a loan started on day 12 gets its first invoice due on day
            // 13.
            InvoiceSchedule schedule = new InvoiceSchedule(activeLoan.startDay, activeLoan.dayOfNextInvoice - 1 + 1, 0);
            // The amount comes from LoanCalculator because InvoiceCalculator only has a rent
            // calculator.
            LoanCalculator loanCalculator = new LoanCalculator(activeLoan.GetLoanData(), activeLoan.startDay);
            var nextInstallment = loanCalculator.NextPaymentAmount;
            AddInvoice(InvoiceType.Loan, activeLoan.guidOfMostRecentInvoice, schedule, nextInstallment);
        }
        
        /// <summary>
        /// A null schedule makes this return silently, so nothing is stored, saved or announced.
        /// </summary>
        private void AddInvoice(InvoiceType invoiceType, string guid, 
            InvoiceSchedule invoiceSchedule, int amountDue)
        {
            if (invoiceSchedule == null)
                return;
            
            SLog.Debug($"Added invoice \n" +
                $"Invoice Type: [{invoiceType}]\n" +
                $"Amount Due: [{amountDue}]\n" + 
                $"Day of invoice: [{invoiceSchedule.dayOfInvoice}]\n" +
                $"Day of previous invoice: [{invoiceSchedule.dayOfPreviousInvoice}]\n" + 
                $"Due Day: [{invoiceSchedule.dueDay}]\n");
            
            CreateInvoice(amountDue, invoiceSchedule, invoiceType, guid);
        }

        private void CreateInvoice(int amountDue, InvoiceSchedule invoiceSchedule, InvoiceType invoiceType, string guid)
        {
            var invoice = new Invoice(amountDue, invoiceSchedule, invoiceType, guid);
            _dailyInvoices.Add(invoice);
            // Each player is told the new invoice's guid through their PlayerNotificationRPC
            // component, then the list is saved and the change signal fires.
            _playerManager.GetAllPlayers().ForEach(p => 
                p.GetComponent<PlayerNotificationRPC>().RPC_InformAboutInvoice(invoice.GetGuid()));
            PersistDailyInvoices();
            _signalBus.Fire(new DailyInvoicesChangedSignal());
        }
        
        /// <summary>
        /// Adds one rent and one loan invoice with fixed ids and amounts, both due five days after
        /// today. Unlike the other add methods, it has no server check.
        /// </summary>
        public void AddTestInvoices()
        {
            var dayValue = Day.Instance.DayValue;
            InvoiceSchedule invoiceSchedule = new InvoiceSchedule(dayValue, dayValue + 5, 0);
            AddInvoice(InvoiceType.Rent, "XX01", invoiceSchedule, 1119);
            AddInvoice(InvoiceType.Loan, "XX02", invoiceSchedule, 10000);
        }
    }
}
