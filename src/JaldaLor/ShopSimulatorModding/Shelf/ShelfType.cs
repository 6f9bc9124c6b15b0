/*
 * A ScriptableObject that names a shelf type by a single id string.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Shelf
{
    public class ShelfType : ScriptableObject
    {
        public string id;
    }
}
