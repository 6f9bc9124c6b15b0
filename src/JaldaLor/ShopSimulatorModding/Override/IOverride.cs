/*
 * A contract for anything with a string id and an integer override priority.
 */
namespace JaldaLor.ShopSimulatorModding.Override
{
    public interface IOverride
    {
        string GetId();

        int GetOverridePriority();
    }
}
