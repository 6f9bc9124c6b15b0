/*
 * Prices a power invoice from a flat 5 per day, each extension's daily power rate for its days in
 * the period, and furniture power for each day it was recorded active.
 */
using System.Linq;
using _scripts._by_scene._store._invoices._statistics;

namespace _scripts._by_scene._store._invoices._cost_calculation
{
    public class PowerCostCalculator : CostCalculatorBase
    {
        private const int BASE_COST_PER_DAY = 5;

        public override int CalculateCost(InvoiceSchedule schedule)
        {
            int baseCost = CalculateBaseCost(BASE_COST_PER_DAY, schedule);
            int extensionCost = CalculateCostForPeriod(cost => cost.DailyPowerCost, schedule);
            int furniturePowerCost = CalculateFurniturePowerCost(schedule);

            return baseCost + extensionCost + furniturePowerCost;
        }

        private int CalculateFurniturePowerCost(InvoiceSchedule schedule)
        {
            // Power tracking for furniture in the schedule period
            int totalFurniturePowerCost = 0;
            // Each active day after the previous invoice day up to the issue day adds one daily
            // rate: days 1, 2, 4 and 5 at 10, with previous day 2 and issue day 5, give 20.
            foreach (var entry in InvoiceStatistics.Instance.GetFurnitureCostTracking())
            {
                var furniturePower = entry.Value;

                // Count how many days in the period the furniture was plugged in
                var costInBillingPeriod = furniturePower.ActiveDays.Where(day => day >= schedule.dayOfPreviousInvoice + 1 && day <= schedule.dayOfInvoice).Sum(_ => furniturePower.DailyPowerCost);

                totalFurniturePowerCost += costInBillingPeriod;
            }
            return totalFurniturePowerCost;
        }
    }
}
