using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Customer
{
    public class Customer : MonoBehaviour
    {
    }
}
