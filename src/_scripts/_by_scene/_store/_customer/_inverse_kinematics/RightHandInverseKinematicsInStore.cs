/*
 * Right-hand marker type, used for holding the basket and presenting payment.
 */
namespace _scripts._by_scene._store._customer._inverse_kinematics
{
    public class RightHandInverseKinematicsInStore : HandInverseKinematicsInStore
    {
    }
}
