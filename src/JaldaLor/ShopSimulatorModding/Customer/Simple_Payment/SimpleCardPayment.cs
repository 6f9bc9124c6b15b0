using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Customer.Simple_Payment
{
    public class SimpleCardPayment : MonoBehaviour
    {
        // The card the customer holds out when paying.
        [SerializeField] private GameObject element;

        public GameObject GetElement()
        {
            return element;
        }
    }
}
