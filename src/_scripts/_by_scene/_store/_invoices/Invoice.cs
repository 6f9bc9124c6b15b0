/*
 * Read-only invoice record with an amount, schedule, type and guid, which DailyInvoices builds
 * both for new invoices and when reloading saved ones.
 */
using _scripts._save_system;

namespace _scripts._by_scene._store._invoices
{
    public class Invoice
    {
        public string GetGuid() => _guid;
        public int GetAmountDue() => _amountDue;
        public InvoiceSchedule GetSchedule() => _schedule;
        public InvoiceType GetInvoiceType() => _invoiceType;

        public string GetCreatorId() => _creatorId;

        private string _guid;
        private string _creatorId;
        private int _amountDue;
        private InvoiceSchedule _schedule;
        private InvoiceType _invoiceType;

        /// <summary>
        /// The constructor takes no creator id, so GetCreatorId returns null for any invoice built
        /// here.
        /// </summary>
        public Invoice(int amountDue, InvoiceSchedule schedule, InvoiceType invoiceType, string guid)
        {
            _amountDue = amountDue;
            _schedule = schedule;
            _invoiceType = invoiceType;
            _guid = guid;
        }
    }
}
