using System.Collections.Generic;
using _scripts._by_scene._scenario_selection;
using Produktivkeller.SimpleLogging;
using UnityEngine;

namespace _scripts._sub_brand
{
    public abstract class SubBrandProvider
    {
        private const SubBrand OverrideInEditor = SubBrand.Supermarket;
        
        private static readonly Dictionary<SubBrand, string> SteamUrlsBySubBrand = new()
        {
            { SubBrand.Supermarket, "https://store.steampowered.com/app/2886550" },
            { SubBrand.PetShop, "https://store.steampowered.com/app/3194510" }
        };
        
        public static SubBrand SubBrand =>
#if UNITY_EDITOR
            // Return the sub brand of the production build to make sure everything still works after the build!
            OverrideInEditor switch
            {
                SubBrand.Supermarket => SubBrand.Supermarket,
                SubBrand.PetShop => SubBrand.PetShop,
                _ => SubBrand.Supermarket
            };
#else
            SubBrand.Supermarket;
#endif

        public static string ScenarioId => 
            SubBrand switch
            {
                SubBrand.Supermarket => "realistic-supermarket",
                SubBrand.PetShop => "pet-shop",
                _ => "realistic-supermarket"
            };

        public static ContentSource ContentSource => 
            Application.isEditor
            ? SubBrand switch
                {
                    SubBrand.Supermarket => ContentSource.Development,
                    SubBrand.PetShop => ContentSource.DevelopmentPetShop,
                    _ => ContentSource.Development
                }
            : ContentSource.BuiltIn;

        public static string ProvideSteamUrlForSubBrand()
        {
            if (SteamUrlsBySubBrand == null ||
                !SteamUrlsBySubBrand.ContainsKey(SubBrand))
            {
                SLog.Warn("Could not read the Steam URL as the dictionary was not available. This should not happen.");
                return "https://store.steampowered.com/app/2886550";
            }

            return SteamUrlsBySubBrand[SubBrand];
        }
    }
}
