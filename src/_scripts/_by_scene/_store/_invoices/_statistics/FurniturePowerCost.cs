/*
 * Records a piece of furniture's daily power rate and the distinct days it was active, for power
 * billing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _scripts._by_scene._store._invoices._statistics
{
    [System.Serializable]
    public class FurniturePowerCost
    {
        public int DailyPowerCost { get; private set; }

        [SerializeField]
        private List<int> activeDays;  // Flat structure for active days

        public IEnumerable<int> ActiveDays => activeDays.AsReadOnly(); // Read-only access

        public FurniturePowerCost(int dailyPowerCost)
        {
            DailyPowerCost = dailyPowerCost;
            activeDays = new List<int>();
        }

        public void AddActiveDay(int day)
        {
            // Reporting the same day again adds nothing, so each day is stored once however often
            // it is reported.
            if (!activeDays.Contains(day))
            {
                activeDays.Add(day);
            }
        }
    }
}
