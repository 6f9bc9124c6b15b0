/*
 * An empty MonoBehaviour; a ShelfCompartment references one through its priceLabel field.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Shelf
{
    public class PriceLabel : MonoBehaviour
    {
    }
}
