/*
 * Decal color choices; Undefined comes first, so it is the default value.
 */
namespace JaldaLor.ShopSimulatorModding.Brand
{
    public enum BrandDecalColor
    {
        Undefined,
        White,
        Black,
        Accent,
        Contrast
    }
}
