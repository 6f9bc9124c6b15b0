/*
 * A scene singleton that holds the shared ad settings. These are the prefab instantiated for each
 * store ad, the stats flag, the raycast layer mask, and fallback materials keyed by aspect ratio,
 * with a separate set for Nintendo Switch.
 */
using Bewildered;
using JaldaLor.ShopSimulatorModding.Advertisement;
using Produktivkeller.SimpleCodePatterns.Singleton;
using UnityEngine;

namespace _scripts._by_scene._store._advertisement
{
    public class Anzu : SingletonMonoBehaviour<Anzu>
    {
        public GameObject anzuAdPrefab;
        public bool showStats;
        public UDictionary<AdvertisementAspectRatio, Material> fallbackMaterials;
        public UDictionary<AdvertisementAspectRatio, Material> fallbackMaterialsNintendoSwitch;
        public LayerMask anzuAdLayerMask;

        protected override bool ShouldDestroyOnLoad()
        {
            return true;
        }

        /// <summary>
        /// Flips the flag and pushes it to every DynamicAdvertisementInStore and
        /// EnvironmentAdvertisementInStore found among active objects. Ads created later read the
        /// flag during their own initialization.
        /// </summary>
        public void ToggleAdStats()
        {
            showStats = !showStats;
            foreach (DynamicAdvertisementInStore dynamicAdvertisement in
                     FindObjectsOfType<DynamicAdvertisementInStore>())
            {
                dynamicAdvertisement.ShowStatsFlagHasChanged();
            }

            foreach (EnvironmentAdvertisementInStore environmentAdvertisement in
                     FindObjectsOfType<EnvironmentAdvertisementInStore>())
            {
                environmentAdvertisement.ShowStatsFlagHasChanged();
            }
        }

        public Material GetFallbackMaterial(AdvertisementAspectRatio advertisementAspectRatio)
        {
            if (Application.platform == RuntimePlatform.Switch)
            {
                return fallbackMaterialsNintendoSwitch[advertisementAspectRatio];
            }

            return fallbackMaterials[advertisementAspectRatio];
        }
    }
}
