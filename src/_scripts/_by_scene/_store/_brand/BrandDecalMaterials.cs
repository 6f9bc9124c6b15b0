/*
 * Singleton that maps each BrandDecalStyle to a serialized material and also exposes one
 * color-only material. ApplyBrandDecalInStore copies the style material before tinting it, so the
 * materials held here stay shared.
 */
using Bewildered;
using Produktivkeller.SimpleCodePatterns.Singleton;
using JaldaLor.ShopSimulatorModding.Brand;
using UnityEngine;

namespace _scripts._by_scene._store._brand
{
    public class BrandDecalMaterials : SingletonMonoBehaviour<BrandDecalMaterials>
    {
        [SerializeField]
        private UDictionary<BrandDecalStyle, Material>  materialsByBrandDecalStyle;

        [SerializeField]
        private Material colorOnlyMaterial;

        protected override bool ShouldDestroyOnLoad()
        {
            return true;
        }
        
        public Material GetMaterialForStyle(BrandDecalStyle brandDecalStyle)
        {
            return materialsByBrandDecalStyle[brandDecalStyle];
        }

        public Material GetColorOnlyMaterial()
        {
            return colorOnlyMaterial;
        }
    }
}
