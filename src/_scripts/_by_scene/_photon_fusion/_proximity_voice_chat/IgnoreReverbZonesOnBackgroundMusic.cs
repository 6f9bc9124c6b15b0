/*
 * Sets bypassReverbZones on this object's AudioSource once, retrying every frame until the
 * component exists, then disables itself.
 */
using UnityEngine;


namespace _scripts._by_scene._photon_fusion._proximity_voice_chat
{
    public class IgnoreReverbZonesOnBackgroundMusic : MonoBehaviour
    {
        void Update()
        {
            if (TryGetComponent(out AudioSource audioSource))
            {
                audioSource.bypassReverbZones = true;
                enabled = false;
            }
        }
    }
}
