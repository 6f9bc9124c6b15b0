/*
 * Pairs one finger with its target transform; no inverse kinematics is solved in this class.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Customer.Inverse_Kinematics
{
    public class FingerInverseKinematics : MonoBehaviour
    {
        [SerializeField] private Finger finger;
        [SerializeField] private Transform target;

        public Finger GetFinger()
        {
            return finger;
        }

        public Transform GetTarget()
        {
            return target;
        }
    }
}
