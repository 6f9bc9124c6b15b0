/*
 * Stores the index of the material slot that takes the accent color.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Brand
{
    public class ApplyAccentColor : MonoBehaviour
    {
        [SerializeField] private int materialSlot;

        public int GetMaterialSlot()
        {
            return materialSlot;
        }
    }
}
