using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Customer
{
    public class ArticleLimitPerShoppingTripBalancing : ScriptableObject
    {
    }
}
