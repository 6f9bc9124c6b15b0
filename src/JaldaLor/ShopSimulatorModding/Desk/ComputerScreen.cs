using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Desk
{
    public class ComputerScreen : MonoBehaviour
    {
    }
}
