/*
 * Marks a furniture box as an IBox; it adds no data.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Box
{
    public class FurnitureBox : MonoBehaviour, IBox
    {

    }
}
