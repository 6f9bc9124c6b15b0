/*
 * Holds the transform to look at; shaped like HandInverseKinematics but not derived from it.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Customer.Inverse_Kinematics
{
    public class LookInverseKinematics : MonoBehaviour
    {
        [SerializeField] private Transform target;

        public Transform GetTarget()
        {
            return target;
        }
    }
}
