namespace JaldaLor.ShopSimulatorModding.Common
{
    public interface IScreen
    {
    }
}
