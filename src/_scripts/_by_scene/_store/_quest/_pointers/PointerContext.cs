/*
 * Pointer targets; None has value zero, the value an unset field holds.
 */
namespace _scripts._by_scene._store._quest._pointers
{
    public enum PointerContext
    {
        None,
        ShelfCompartment,
        ShelfCompartmentQuest,
        PriceLabel,
        FilledArticleBoxInStore,
        Desk,
        EntrySign
    }
}
