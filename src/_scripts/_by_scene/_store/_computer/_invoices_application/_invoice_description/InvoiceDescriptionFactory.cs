/*
 * Maps an invoice type to a new description builder. Rent and loan are supported, and any other
 * type throws ArgumentException.
 */
using System;
using _scripts._by_scene._store._invoices;
using _scripts._by_scene._store._computer._invoices_application._invoice_description;

namespace _scripts._by_scene._store._computer._invoices_application._invoice_description
{
    public class InvoiceDescriptionFactory
    {
        public IInvoiceDescription GetFormatter(InvoiceType invoiceType)
        {
            switch (invoiceType)
            {
                case InvoiceType.Rent:
                    return new RentInvoiceDescription();
                case InvoiceType.Loan:
                    return new LoanInvoiceDescription();
                default:
                    throw new ArgumentException("Unsupported invoice type");
            }
        }
    }
}
