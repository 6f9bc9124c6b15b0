/*
 * Empty signal raised when the set of daily invoices changes.
 */
namespace _scripts._by_scene._store._computer._invoices_application
{
    public class DailyInvoicesChangedSignal
    {
    }
}
