using _scripts._by_scene._store._article;
using _scripts._by_scene._store._computer._invoices_application;

namespace _scripts._by_scene._store._computer._invoices_application._invoice_description
{
    /// <summary>
    /// Builds the description text of an invoice shown in the invoices application.
    /// </summary>
    public interface IInvoiceDescription
    {
        string BuildFromInvoiceItem(ContentProvider contentProvider, InvoiceData invoiceData);
    }
}
