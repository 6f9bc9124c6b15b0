/*
 * The decal style type that ApplyBrandDecal stores and returns.
 */
namespace JaldaLor.ShopSimulatorModding.Brand
{
    public enum BrandDecalStyle
    {
    }
}
