/*
 * Attaches ApplyBrandDecalInStore next to ApplyBrandDecal components. It works either across the
 * loaded scenes or under one object and its active children.
 */
using JaldaLor.ShopSimulatorModding.Brand;
using Unity.VisualScripting;
using UnityEngine;

namespace _scripts._by_scene._store._brand
{
    public abstract class SetUpDecalsForContent
    {
        public static void ApplyOnFindObjectOfType()
        {
            foreach (ApplyBrandDecal applyBrandDecal in Object.FindObjectsOfType<ApplyBrandDecal>())
            {
                applyBrandDecal.AddComponent<ApplyBrandDecalInStore>();
            }
        }
        
        /// <summary>
        /// Each call adds another component per match, so run it once per object.
        /// </summary>
        public static void SetUp(GameObject gameObject, bool triggerInstant)
        {
            foreach (ApplyBrandDecal applyBrandDecal in gameObject.GetComponentsInChildren<ApplyBrandDecal>())
            {
                ApplyBrandDecalInStore applyBrandDecalInStore = applyBrandDecal.AddComponent<ApplyBrandDecalInStore>();
                
                if (triggerInstant)
                {
                    // TriggerInstant runs InitializeIfNecessary, so the decal gets its material
                    // copy and color immediately.
                    applyBrandDecalInStore.TriggerInstant();
                }
            }
        }

        public static void SetUp(MonoBehaviour monoBehaviour, bool triggerInstant = false)
        {
            SetUp(monoBehaviour.gameObject, triggerInstant);
        }
    }
}
