/*
 * Stores the decal style and decal color chosen for this object and returns them unchanged;
 * nothing is applied in this class.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Brand
{
    public class ApplyBrandDecal : MonoBehaviour
    {
        [SerializeField] private BrandDecalStyle brandDecalStyle;
        [SerializeField] private BrandDecalColor brandDecalColor;

        public BrandDecalStyle GetBrandDecalStyle()
        {
            return brandDecalStyle;
        }

        public BrandDecalColor GetBrandDecalColor()
        {
            return brandDecalColor;
        }
    }
}
