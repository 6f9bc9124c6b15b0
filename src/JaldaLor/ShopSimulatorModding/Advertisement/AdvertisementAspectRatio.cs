/*
 * Surface shapes an advertisement can have; ShrinkToFitAdvertisement keys its children by them.
 */
namespace JaldaLor.ShopSimulatorModding.Advertisement
{
    public enum AdvertisementAspectRatio
    {
        Wide169,
        Wide43,
        Square,
        SuperWide640360,
        ScreenInExtendedFoldingPetshopLogo
    }
}
