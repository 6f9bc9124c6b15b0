using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Employee
{
    public class Employee : MonoBehaviour
    {
    }
}
