/*
 * A ScriptableObject holding the ordered list of shop categories.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Shop
{
    public class ShopCategories : ScriptableObject
    {
        public List<ShopCategory> shopCategoryList;
    }
}
