/*
 * Networked store component with no members beyond its NetworkBehaviourInStore base.
 */
using _scripts._by_scene._store._common;
using Fusion;

namespace _scripts._by_scene._store._shelf
{
    public class FurniturePivotInStore : NetworkBehaviourInStore
    {
    }
}
