using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Currency
{
    public class Bill : MonoBehaviour
    {
    }
}
