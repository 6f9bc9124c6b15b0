using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Brand
{
    public class ApplyAccentColor : MonoBehaviour
    {
    }
}
