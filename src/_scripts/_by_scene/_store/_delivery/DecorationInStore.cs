/*
 * A FurnitureInStore subtype that adds no behaviour of its own.
 */
namespace _scripts._by_scene._store._delivery
{
    public class DecorationInStore : FurnitureInStore
    {
    }
}
