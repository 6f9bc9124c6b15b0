using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Advertisement
{
    public class ShrinkToFitAdvertisement : MonoBehaviour
    {
    }
}
