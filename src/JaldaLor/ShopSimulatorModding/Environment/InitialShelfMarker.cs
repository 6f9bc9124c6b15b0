using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Environment
{
    public class InitialShelfMarker : MonoBehaviour
    {
    }
}
