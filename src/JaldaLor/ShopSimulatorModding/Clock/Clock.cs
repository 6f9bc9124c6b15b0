using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Clock
{
    public class Clock : MonoBehaviour
    {
    }
}
