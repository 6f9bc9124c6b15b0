/*
 * Shows one child object per aspect ratio: Activate turns on the object mapped to the given ratio,
 * turns off every other one, and keeps it for GetActive.
 */
using Bewildered;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Advertisement
{
    public class ShrinkToFitAdvertisement : MonoBehaviour
    {
        // One child object for each aspect ratio; Activate shows only the matching one.
        [SerializeField] private UDictionary<AdvertisementAspectRatio, GameObject> objectsByAspectRatio;
        private GameObject _active;

        public void Activate(AdvertisementAspectRatio aspectRatio)
        {
            foreach (var pair in objectsByAspectRatio)
            {
                pair.Value.SetActive(pair.Key == aspectRatio);
            }

            // When the ratio has no entry, every object is switched off and TryGetValue leaves
            // _active null.
            objectsByAspectRatio.TryGetValue(aspectRatio, out _active);
        }

        public GameObject GetActive()
        {
            return _active;
        }
    }
}
