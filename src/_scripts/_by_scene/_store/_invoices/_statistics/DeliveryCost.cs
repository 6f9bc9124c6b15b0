using UnityEngine;

namespace _scripts._by_scene._store._invoices._statistics
{
    /// <summary>
    /// One delivery event with the day it was delivered, matched against the billing period.
    /// </summary>
    [System.Serializable]
    public class DeliveryCost
    {
        public int Cost;  // Store the cost of the delivery
        public int DayDelivered;  // Store the day the article or furniture was delivered

        // Constructor to initialize Cost and DayDelivered
        public DeliveryCost(int cost, int dayDelivered)
        {
            Cost = cost;
            DayDelivered = dayDelivered;
        }
    }
}
