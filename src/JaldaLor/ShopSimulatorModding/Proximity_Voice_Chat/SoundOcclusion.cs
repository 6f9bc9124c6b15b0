/*
 * A MonoBehaviour that only exposes a serialized occlusion strength; nothing here applies it.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Proximity_Voice_Chat
{
    public class SoundOcclusion : MonoBehaviour
    {
        [SerializeField] private float occlusionStrength;

        public float GetOcclusionStrength()
        {
            return occlusionStrength;
        }
    }
}
