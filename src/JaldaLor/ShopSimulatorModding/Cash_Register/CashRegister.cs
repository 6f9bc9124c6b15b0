using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Cash_Register
{
    public class CashRegister : MonoBehaviour
    {
        [SerializeField] private FirstCustomerPosition firstCustomerPosition;

        // The step from one place in the queue to the next, starting at the first customer's place.
        [SerializeField] private Vector3 offsetBetweenCustomersInQueue;
        [SerializeField] private bool usePhysicsForArticles;

        public FirstCustomerPosition GetFirstCustomerPosition()
        {
            return firstCustomerPosition;
        }

        public Vector3 GetPositionInQueue(int index)
        {
            return firstCustomerPosition.transform.position + offsetBetweenCustomersInQueue * index;
        }

        public bool ShouldUsePhysicsForArticles()
        {
            return usePhysicsForArticles;
        }
    }
}
