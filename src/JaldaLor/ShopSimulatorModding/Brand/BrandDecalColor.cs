namespace JaldaLor.ShopSimulatorModding.Brand
{
    public enum BrandDecalColor
    {
    }
}
