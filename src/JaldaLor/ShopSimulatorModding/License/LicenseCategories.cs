/*
 * A ScriptableObject holding the ordered list of license categories.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.License
{
    public class LicenseCategories : ScriptableObject
    {
        public List<LicenseCategory> licenseCategoryList;
    }
}
