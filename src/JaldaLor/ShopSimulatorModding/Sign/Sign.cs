using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Sign
{
    public class Sign : MonoBehaviour
    {
    }
}
