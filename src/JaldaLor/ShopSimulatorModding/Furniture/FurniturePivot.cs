/*
 * Another empty MonoBehaviour: nothing is stored or run, only the component type exists.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Furniture
{
    public class FurniturePivot : MonoBehaviour
    {
    }
}
