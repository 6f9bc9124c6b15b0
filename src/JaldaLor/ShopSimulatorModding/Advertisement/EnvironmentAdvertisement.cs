using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Advertisement
{
    public class EnvironmentAdvertisement : MonoBehaviour
    {
    }
}
