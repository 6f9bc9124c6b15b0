/*
 * An empty MonoBehaviour with nothing stored and nothing run.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Trash_Bin
{
    public class TrashBinInteractionCollider : MonoBehaviour
    {
    }
}
