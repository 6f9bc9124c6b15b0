/*
 * Attaches ApplyAccentColorInStore next to ApplyAccentColor components. It works either across the
 * loaded scenes or under one object and its active children.
 */
using JaldaLor.ShopSimulatorModding.Brand;
using Unity.VisualScripting;
using UnityEngine;

namespace _scripts._by_scene._store._brand
{
    public abstract class SetUpAccentColorsForContent
    {
        public static void ApplyOnFindObjectOfType()
        {
            foreach (ApplyAccentColor applyAccentColor in Object.FindObjectsOfType<ApplyAccentColor>())
            {
                applyAccentColor.AddComponent<ApplyAccentColorInStore>();
            }
        }
        
        /// <summary>
        /// Each call adds another component per match, so run it once per object.
        /// </summary>
        public static void SetUp(GameObject gameObject, bool triggerInstant)
        {
            foreach (ApplyAccentColor applyAccentColor in gameObject.GetComponentsInChildren<ApplyAccentColor>())
            {
                ApplyAccentColorInStore applyAccentColorInStore = applyAccentColor.AddComponent<ApplyAccentColorInStore>();
                
                // When set, calls TriggerInstant on each new component right after adding it.
                if (triggerInstant)
                {
                    applyAccentColorInStore.TriggerInstant();
                }
            }
        }

        /// <summary>
        /// Convenience overload that defaults to not triggering.
        /// </summary>
        public static void SetUp(MonoBehaviour monoBehaviour, bool triggerInstant = false)
        {
            SetUp(monoBehaviour.gameObject, triggerInstant);
        }
    }
}
