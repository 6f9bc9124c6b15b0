/*
 * Parameterless signal fired when the shop name should be refreshed.
 */
namespace _scripts._by_scene._store._brand
{
    public class ShopNameChangedSignal
    {
    }
}
