using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Brand
{
    public class ApplyBrandDecal : MonoBehaviour
    {
    }
}
