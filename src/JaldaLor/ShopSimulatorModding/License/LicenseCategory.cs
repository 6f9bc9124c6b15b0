/*
 * A ScriptableObject grouping licenses under an id and an icon sprite, in list order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.License
{
    public class LicenseCategory : ScriptableObject
    {
        public string id;
        public Sprite icon;
        public List<License> licenses;
    }
}
