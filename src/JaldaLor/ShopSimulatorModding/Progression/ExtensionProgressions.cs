/*
 * A MonoBehaviour that finds the ExtensionProgression components below it and keeps two
 * hand-picked lists of them, one to activate and one to deactivate at the beginning.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Progression
{
    public class ExtensionProgressions : MonoBehaviour
    {
        [SerializeField] private List<ExtensionProgression> extensionProgressionToActivateInBeginning;
        [SerializeField] private List<ExtensionProgression> extensionProgressionToDeactivateInBeginning;

        // Every ExtensionProgression under this object, inactive ones included.
        public List<ExtensionProgression> GetAll()
        {
            // Builds a fresh list on each call, so editing it leaves the hierarchy alone; a
            // component on this object itself is included too.
            return new List<ExtensionProgression>(GetComponentsInChildren<ExtensionProgression>(true));
        }

        public List<ExtensionProgression> GetExtensionProgressionToActivateInBeginning()
        {
            return extensionProgressionToActivateInBeginning;
        }

        public List<ExtensionProgression> GetExtensionProgressionToDeactivateInBeginning()
        {
            return extensionProgressionToDeactivateInBeginning;
        }
    }
}
