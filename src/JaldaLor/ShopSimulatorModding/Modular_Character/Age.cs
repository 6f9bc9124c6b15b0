/*
 * Three age groups, declared in order from Young to Senior.
 */
namespace JaldaLor.ShopSimulatorModding.Modular_Character
{
    public enum Age
    {
        Young,
        Adult,
        Senior
    }
}
