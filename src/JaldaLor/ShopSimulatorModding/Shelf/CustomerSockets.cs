using System.Collections.Generic;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Shelf
{
    public class CustomerSockets : MonoBehaviour
    {
        // The places where a customer stands to take articles from the compartment.
        [SerializeField] private List<Transform> customerSockets;

        public List<Transform> GetCustomerSockets()
        {
            return customerSockets;
        }
    }
}
