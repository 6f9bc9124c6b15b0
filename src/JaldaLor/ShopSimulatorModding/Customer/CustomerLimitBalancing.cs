using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Customer
{
    public class CustomerLimitBalancing : ScriptableObject
    {
    }
}
