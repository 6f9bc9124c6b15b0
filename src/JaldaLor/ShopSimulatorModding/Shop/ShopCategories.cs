using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Shop
{
    public class ShopCategories : ScriptableObject
    {
    }
}
