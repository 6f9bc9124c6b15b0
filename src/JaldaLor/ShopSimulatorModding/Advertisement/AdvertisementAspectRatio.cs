namespace JaldaLor.ShopSimulatorModding.Advertisement
{
    public enum AdvertisementAspectRatio
    {
    }
}
