using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Advertisement
{
    public abstract class AbstractAdvertisement : MonoBehaviour
    {
        [SerializeField] private AdvertisementAspectRatio advertisementAspectRatio;

        // Size of the advertisement surface in world units.
        [SerializeField] private Vector2 size;

        public AdvertisementAspectRatio GetAdvertisementAspectRatio()
        {
            return advertisementAspectRatio;
        }

        public void SetAdvertisementAspectRatio(AdvertisementAspectRatio aspectRatio)
        {
            advertisementAspectRatio = aspectRatio;
        }

        // The uniform scale: the smaller side of the surface.
        public float GetScale()
        {
            return Mathf.Min(size.x, size.y);
        }

        public Vector2 CalculateScale()
        {
            return size;
        }
    }
}
