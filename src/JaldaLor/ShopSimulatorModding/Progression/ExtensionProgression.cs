/*
 * A MonoBehaviour describing one unlockable part of the store: its id, its price, its daily rent
 * and power costs in cents, two flags and links to other parts. It only stores and returns
 * serialized values. Deciding whether requirements are met, or which parts to switch off, is left
 * to whoever reads the lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Progression
{
    public class ExtensionProgression : MonoBehaviour
    {
        [SerializeField] private string id;

        // Prices and costs in cents.
        [SerializeField] private int price;
        [SerializeField] private int rentPerDay;
        [SerializeField] private int powerCostPerDay;
        [SerializeField] private bool disableOnUnlock;
        [SerializeField] private bool extensionThatCanBeUnlocked;
        /// <summary>
        /// Other progressions this one refers to; both lists are returned by reference and nothing
        /// here checks them.
        /// </summary>
        [SerializeField] private List<ExtensionProgression> requiredExtensionProgressions;
        [SerializeField] private List<ExtensionProgression> extensionProgressionsThatNeedToBeDisabled;

        public string GetId()
        {
            return id;
        }

        public int GetPrice()
        {
            return price;
        }

        public int GetCents()
        {
            // Returns the same price field as GetPrice, so the two getters always agree.
            return price;
        }

        public int GetRentPerDay()
        {
            return rentPerDay;
        }

        public int GetPowerCostPerDay()
        {
            return powerCostPerDay;
        }

        // True for parts that disappear when unlocked (a wall that opens), false for parts that appear.
        public bool DisableOnUnlock()
        {
            return disableOnUnlock;
        }

        public bool IsExtensionThatCanBeUnlocked()
        {
            return extensionThatCanBeUnlocked;
        }

        public List<ExtensionProgression> GetRequiredExtensionProgressions()
        {
            return requiredExtensionProgressions;
        }

        public List<ExtensionProgression> GetExtensionProgressionsThatNeedToBeDisabled()
        {
            return extensionProgressionsThatNeedToBeDisabled;
        }
    }
}
