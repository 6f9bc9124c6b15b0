using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Shelf
{
    public class ShelfCompartment : MonoBehaviour
    {
    }
}
