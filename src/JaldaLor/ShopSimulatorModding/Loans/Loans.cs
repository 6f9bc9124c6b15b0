using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Loans
{
    public class Loans : ScriptableObject
    {
    }
}
