using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Progression
{
    public class ExtensionProgression : MonoBehaviour
    {
    }
}
