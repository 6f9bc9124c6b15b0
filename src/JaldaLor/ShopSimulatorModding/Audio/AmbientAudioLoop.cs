using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Audio
{
    public class AmbientAudioLoop : MonoBehaviour
    {
    }
}
