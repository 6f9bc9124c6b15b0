/*
 * Stores a volume and a fade duration for an ambient loop; this class plays nothing itself.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Audio
{
    public class AmbientAudioLoop : MonoBehaviour
    {
        [SerializeField] private float volume;
        [SerializeField] private float fadeDuration;

        public float GetVolume()
        {
            return volume;
        }

        public float GetFadeDuration()
        {
            return fadeDuration;
        }
    }
}
