/*
 * Holds a hand's target transform; the left and right subclasses add nothing.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Customer.Inverse_Kinematics
{
    public class HandInverseKinematics : MonoBehaviour
    {
        [SerializeField] private Transform target;

        public Transform GetTarget()
        {
            return target;
        }
    }
}
