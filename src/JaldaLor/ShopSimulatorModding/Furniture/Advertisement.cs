using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Furniture
{
    public class Advertisement : MonoBehaviour
    {
    }
}
