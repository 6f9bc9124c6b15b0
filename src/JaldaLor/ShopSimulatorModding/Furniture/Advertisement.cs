/*
 * Settings for a piece of advertising furniture: cents earned for each convinced customer, an
 * effect radius, whether only customers in front count, and the seconds needed to convince them.
 * It only stores these; no customer is checked here.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Furniture
{
    public class Advertisement : MonoBehaviour
    {
        [SerializeField] private int centsPerConvincedCustomer;
        [SerializeField] private float radius;
        [SerializeField] private bool onlyHasAnEffectOnCustomersInFront;
        [SerializeField] private float timeInSecondsToConvinceCustomers;

        public int GetCentsPerConvincedCustomer()
        {
            return centsPerConvincedCustomer;
        }

        public float GetRadius()
        {
            return radius;
        }

        public bool OnlyHasAnEffectOnCustomersInFront()
        {
            return onlyHasAnEffectOnCustomersInFront;
        }

        public float GetTimeInSecondsToConvinceCustomers()
        {
            return timeInSecondsToConvinceCustomers;
        }
    }
}
