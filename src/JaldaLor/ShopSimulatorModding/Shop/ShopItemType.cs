/*
 * The three kinds of shop item, with Article as the zero default.
 */
namespace JaldaLor.ShopSimulatorModding.Shop
{
    public enum ShopItemType
    {
        Article,
        Furniture,
        Consumable
    }
}
