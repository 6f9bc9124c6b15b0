/*
 * An empty MonoBehaviour whose type is its only content.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Shelf
{
    public class Shelf : MonoBehaviour
    {
    }
}
