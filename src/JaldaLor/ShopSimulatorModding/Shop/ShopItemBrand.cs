/*
 * A ScriptableObject identifying a brand by a serialized id string.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Shop
{
    public class ShopItemBrand : ScriptableObject
    {
        [SerializeField] private string id;

        public string GetId()
        {
            return id;
        }
    }
}
