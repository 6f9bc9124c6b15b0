/*
 * Empty type that Money fires on the signal bus each time the networked cent balance changes.
 */
namespace _scripts._by_scene._store._money
{
    public class MoneyChangedSignal
    {
    }
}
