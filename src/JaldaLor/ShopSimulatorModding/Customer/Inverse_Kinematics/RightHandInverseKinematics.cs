/*
 * HandInverseKinematics for the right hand; only the type sets it apart.
 */
namespace JaldaLor.ShopSimulatorModding.Customer.Inverse_Kinematics
{
    public class RightHandInverseKinematics : HandInverseKinematics
    {

    }
}
