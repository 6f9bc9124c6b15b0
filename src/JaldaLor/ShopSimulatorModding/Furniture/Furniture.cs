using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Furniture
{
    public class Furniture : MonoBehaviour
    {
    }
}
