namespace JaldaLor.ShopSimulatorModding.Furniture
{
    public enum FurnitureType
    {
    }
}
