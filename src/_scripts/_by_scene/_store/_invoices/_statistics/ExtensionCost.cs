/*
 * Daily rent and power rates of one extension, billed from StartDay on.
 */
using UnityEngine;

namespace _scripts._by_scene._store._invoices._statistics
{
    [System.Serializable]
    public class ExtensionCost
    {
        public int DailyRentCost;
        public int DailyPowerCost;
        public int StartDay;
    }
}
