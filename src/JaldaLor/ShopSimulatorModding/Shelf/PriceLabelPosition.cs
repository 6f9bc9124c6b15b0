/*
 * Another empty MonoBehaviour, holding no data and running no code.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Shelf
{
    public class PriceLabelPosition : MonoBehaviour
    {
    }
}
