namespace JaldaLor.ShopSimulatorModding.Shop
{
    public interface IShopItem
    {
    }
}
