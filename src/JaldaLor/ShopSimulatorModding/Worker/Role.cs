namespace JaldaLor.ShopSimulatorModding.Worker
{
    public enum Role
    {
    }
}
