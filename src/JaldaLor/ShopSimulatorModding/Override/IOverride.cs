namespace JaldaLor.ShopSimulatorModding.Override
{
    public interface IOverride
    {
    }
}
