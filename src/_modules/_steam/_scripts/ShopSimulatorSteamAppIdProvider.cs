/*
 * Sets the Steam app id on the platform layer as early as possible after load, before any scene
 * script's Awake runs. Init gates on platform, then ProvideSteamAppId chooses one of four ids: the
 * demo flag picks demo or full ids, and the sub-brand picks the entry within that pair.
 */
using _scripts._demo;
using _scripts._sub_brand;
using Platform;
using Produktivkeller.SimpleLogging;
using UnityEngine;

namespace _modules._steam._scripts
{
    public abstract class ShopSimulatorSteamAppIdProvider
    {
        private const uint SupermarketDemoSteamAppId = 0;
        private const uint PetShopDemoSteamAppId = 0;
        private const uint SupermarketSteamAppId = 0;
        private const uint PetShopSteamAppId = 0;

        // This method is called before the Awake() method of all scripts.
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        public static void Init()
        {
            // Only the editor and the Windows player continue. Every other platform returns
            // without calling SteamPlatform, so its app id is never set from here.
            if (!Application.isEditor && Application.platform != RuntimePlatform.WindowsPlayer)
            {
                return;
            }
            
            var steamAppId = ProvideSteamAppId();
            SLog.Debug($"Setting Steam app id to [{steamAppId}] on 'SteamPlatform'.");
            SteamPlatform.SetSteamAppId(steamAppId);
        }

        /// <summary>
        /// Any sub-brand other than Supermarket and PetShop matches neither switch and falls
        /// through to the final fallback return.
        /// </summary>
        private static uint ProvideSteamAppId()
        {
            var subBrand = SubBrandProvider.SubBrand;

            // Demo versions.
            if (Demo.IsDemo)
            {
                switch (subBrand)
                {
                    case SubBrand.Supermarket:
                        return SupermarketDemoSteamAppId;
                    case SubBrand.PetShop:
                        return PetShopDemoSteamAppId;
                }
            }
            // Full versions.
            else
            {
                switch (subBrand)
                {
                    case SubBrand.Supermarket:
                        return SupermarketSteamAppId;
                    case SubBrand.PetShop:
                        return PetShopSteamAppId;
                }
            }
            
            return 0;
        }
    }
}
