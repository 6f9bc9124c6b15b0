/*
 * Left-hand marker type, kept in its own list by CustomerInverseKinematics.
 */
namespace _scripts._by_scene._store._customer._inverse_kinematics
{
    public class LeftHandInverseKinematicsInStore : HandInverseKinematicsInStore
    {
    }
}
