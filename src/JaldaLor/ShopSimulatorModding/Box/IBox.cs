namespace JaldaLor.ShopSimulatorModding.Box
{
    public interface IBox
    {
    }
}
