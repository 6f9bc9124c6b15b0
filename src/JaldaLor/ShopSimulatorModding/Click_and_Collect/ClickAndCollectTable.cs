/*
 * A marker component with no fields or methods; only its type sets it apart.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Click_and_Collect
{
    public class ClickAndCollectTable : MonoBehaviour
    {
    }
}
