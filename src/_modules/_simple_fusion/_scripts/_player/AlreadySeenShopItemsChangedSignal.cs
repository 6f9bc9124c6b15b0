/*
 * Empty signal class; firing it carries no data beyond its type.
 */
namespace _modules._simple_fusion._scripts._player
{
    public class AlreadySeenShopItemsChangedSignal
    {
    }
}
