using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Progression
{
    public class ExtensionProgressions : MonoBehaviour
    {
    }
}
