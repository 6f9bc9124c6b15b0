/*
 * Empty class with no members, so an instance carries only its type.
 */
namespace _scripts._by_scene._store._loans
{
    public class ActiveLoansUpdatedSignal
    {
    }
}
