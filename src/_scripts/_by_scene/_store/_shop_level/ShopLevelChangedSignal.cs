/*
 * Payload-free Zenject signal fired each time ShopLevel's level change handler runs.
 */
namespace _scripts._by_scene._store._shop_level
{
    public class ShopLevelChangedSignal
    {
    }
}
