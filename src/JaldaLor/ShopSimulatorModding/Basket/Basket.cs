using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Basket
{
    public class Basket : MonoBehaviour
    {
    }
}
