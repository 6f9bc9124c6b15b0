/*
 * Two mapping methods that copy the same seven fields in each direction, each building a new list
 * in the input's order.
 */
using System.Collections.Generic;
using System.Linq;

namespace _scripts._by_scene._store._computer._invoices_application
{
    /// <summary>
    /// Converts invoices between the networked form and the save form, field by field; the rent
    /// and loan data are not saved.
    /// </summary>
    public static class InvoiceDataExtensions
    {
        /// <summary>
        /// An extension method, called as invoices.ToSerializable(). CreatorId and InvoiceGuid are
        /// read through their Value, and the other five fields are copied directly. An empty list
        /// gives an empty list.
        /// </summary>
        public static List<SerializableInvoiceData> ToSerializable(this List<InvoiceData> invoices)
        {
            return invoices.Select(invoice => new SerializableInvoiceData
            {
                CreatorId = invoice.CreatorId.Value,
                DayOfInvoice = invoice.DayOfInvoice,
                DayOfPreviousInvoice = invoice.DayOfPreviousInvoice,
                DayDue = invoice.DayDue,
                AmountDue = invoice.AmountDue,
                InvoiceType = invoice.InvoiceType,
                InvoiceGuid = invoice.InvoiceGuid.Value
            }).ToList();
        }

        /// <summary>
        /// Not an extension method, so it is called as InvoiceDataExtensions.ToInvoiceData(list).
        /// Any InvoiceData field not assigned here keeps its default in each new item.
        /// </summary>
        public static List<InvoiceData> ToInvoiceData(List<SerializableInvoiceData> invoices)
        {
            return invoices.Select(invoice => new InvoiceData
            {
                CreatorId = invoice.CreatorId,
                DayOfInvoice = invoice.DayOfInvoice,
                DayOfPreviousInvoice = invoice.DayOfPreviousInvoice,
                DayDue = invoice.DayDue,
                AmountDue = invoice.AmountDue,
                InvoiceType = invoice.InvoiceType,
                InvoiceGuid = invoice.InvoiceGuid
            }).ToList();
        }
    }
}
