/*
 * Marks a click-and-collect box as an IBox; it adds no data.
 */
using JaldaLor.ShopSimulatorModding.Box;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Click_and_Collect
{
    public class ClickAndCollectBox : MonoBehaviour, IBox
    {

    }
}
