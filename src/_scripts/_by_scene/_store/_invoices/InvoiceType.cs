/*
 * Invoice kinds; Default has value zero, which an unset field holds.
 */
namespace _scripts._by_scene._store._invoices
{
    public enum InvoiceType
    {
        Default,
        Rent,
        Loan,
        Power,
        Garbage,
        Deliveries
    }
}
