/*
 * The rent amount is the base cost derived from 199 and the schedule, plus the period cost drawn
 * from DailyRentCost values.
 */
using _scripts._by_scene._store._invoices._statistics;

namespace _scripts._by_scene._store._invoices._cost_calculation
{
    public class RentCostCalculator : CostCalculatorBase
    {
        public override int CalculateCost(InvoiceSchedule schedule)
        {
            var baseCost = CalculateBaseCost(199, schedule);
            var extensionCosts = CalculateCostForPeriod(cost => cost.DailyRentCost, schedule);

            return baseCost + extensionCosts;
        }
    }
}
