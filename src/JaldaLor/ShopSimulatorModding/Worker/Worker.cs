using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Worker
{
    public class Worker : MonoBehaviour
    {
    }
}
