/*
 * Contract that turns one invoice schedule into an amount owed.
 */
namespace _scripts._by_scene._store._invoices._cost_calculation
{
    public interface ICostCalculator
    {
        int CalculateCost(InvoiceSchedule schedule);
    }
}
