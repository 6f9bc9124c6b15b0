namespace JaldaLor.ShopSimulatorModding.Customer
{
    public enum Age
    {
    }
}
