using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Advertisement
{
    public class AbstractAdvertisement : MonoBehaviour
    {
    }
}
