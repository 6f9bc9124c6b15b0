using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Employee
{
    public class EmployeeHead : MonoBehaviour
    {
    }
}
