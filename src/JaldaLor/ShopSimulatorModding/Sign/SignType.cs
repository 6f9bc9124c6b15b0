/*
 * Sign types, with Billboard as the single member and default value.
 */
namespace JaldaLor.ShopSimulatorModding.Sign
{
    public enum SignType
    {
        Billboard
    }
}
