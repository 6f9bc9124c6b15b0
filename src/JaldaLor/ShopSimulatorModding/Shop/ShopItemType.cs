namespace JaldaLor.ShopSimulatorModding.Shop
{
    public enum ShopItemType
    {
    }
}
