/*
 * Adds the store-side ad components. Every active EnvironmentAdvertisement in the loaded scenes
 * gets an EnvironmentAdvertisementInStore. Every active DynamicAdvertisement under a given object,
 * the object itself included, gets a DynamicAdvertisementInStore. Each call adds another
 * component, so repeated calls on the same objects add duplicates.
 */
using JaldaLor.ShopSimulatorModding.Advertisement;
using Unity.VisualScripting;
using UnityEngine;

namespace _scripts._by_scene._store._advertisement
{
    public abstract class SetUpAdvertisementForContent
    {
        public static void ApplyOnFindObjectOfType()
        {
            foreach (EnvironmentAdvertisement environmentAdvertisement in Object.FindObjectsOfType<EnvironmentAdvertisement>())
            {
                environmentAdvertisement.AddComponent<EnvironmentAdvertisementInStore>();
            }
        }

        public static void SetUp(GameObject gameObject)
        {
            foreach (DynamicAdvertisement dynamicAdvertisement in gameObject.GetComponentsInChildren<DynamicAdvertisement>())
            {
                dynamicAdvertisement.AddComponent<DynamicAdvertisementInStore>();
            }
        }
    }
}
