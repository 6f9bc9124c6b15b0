/*
 * Stores a vertical offset for the employee's head, returned unchanged.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Employee
{
    public class EmployeeHead : MonoBehaviour
    {
        [SerializeField] private float yOffset;

        public float GetYOffset()
        {
            return yOffset;
        }
    }
}
