using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Employee
{
    public class Employees : ScriptableObject
    {
    }
}
