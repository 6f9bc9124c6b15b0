using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Advertisement
{
    public class DynamicAdvertisement : MonoBehaviour
    {
    }
}
