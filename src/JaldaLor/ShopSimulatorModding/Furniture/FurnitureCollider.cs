/*
 * A MonoBehaviour with no fields or methods of its own; its type is all it carries.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Furniture
{
    public class FurnitureCollider : MonoBehaviour
    {
    }
}
