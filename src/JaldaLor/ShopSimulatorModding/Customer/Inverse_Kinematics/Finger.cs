/*
 * The five fingers, thumb first, so Thumb is the default value.
 */
namespace JaldaLor.ShopSimulatorModding.Customer.Inverse_Kinematics
{
    public enum Finger
    {
        Thumb,
        Index,
        Middle,
        Ring,
        Little
    }
}
