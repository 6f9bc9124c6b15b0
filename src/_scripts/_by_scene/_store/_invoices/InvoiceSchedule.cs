/*
 * Serializable set of three day numbers recording when an invoice was issued, when it is due and
 * when the previous invoice was issued.
 */
using System;

namespace _scripts._by_scene._store._invoices
{
    [Serializable]
    public class InvoiceSchedule
    {
        public int dayOfInvoice; // valueOfDay when the invoice was issued
        /// <summary>
        /// The day number the invoice is due. Loan invoices set it to the loan's next invoice day.
        /// </summary>
        public int dueDay;
        public int dayOfPreviousInvoice; // Day of the previous invoice

        public InvoiceSchedule(int dayOfInvoice, int dueDay, int dayOfPreviousInvoice)
        {
            this.dayOfInvoice = dayOfInvoice;
            this.dueDay = dueDay;
            this.dayOfPreviousInvoice = dayOfPreviousInvoice;
        }

        public void SetDayOfInvoice(int day) => dayOfInvoice = day;
        public void SetDueDay(int day) => dueDay = day;
        public void SetDayOfPreviousInvoice(int day) => dayOfPreviousInvoice = day;
    }
}
