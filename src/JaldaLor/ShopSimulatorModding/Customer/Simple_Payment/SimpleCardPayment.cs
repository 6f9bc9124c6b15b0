using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Customer.Simple_Payment
{
    public class SimpleCardPayment : MonoBehaviour
    {
    }
}
