/*
 * Store network behaviour with no members beyond those it inherits.
 */
using _scripts._by_scene._store._common;

namespace _scripts._by_scene._store._cash_register
{
    public class BagInStore : NetworkBehaviourInStore
    {
    }
}
