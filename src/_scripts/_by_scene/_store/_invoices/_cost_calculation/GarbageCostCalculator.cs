/*
 * Prices a garbage invoice: 20 per day of the billing period plus every furniture and article
 * disposal recorded within it.
 */
using _scripts._by_scene._store._invoices._statistics;

namespace _scripts._by_scene._store._invoices._cost_calculation
{
    public class GarbageCostCalculator : CostCalculatorBase
    {
        private const int BASE_COST_PER_DAY = 20;
        
        /// <summary>
        /// With previous day 4 and issue day 8 the base part is 80.
        /// </summary>
        public override int CalculateCost(InvoiceSchedule schedule)
        {
            int baseCost = CalculateBaseCost(BASE_COST_PER_DAY, schedule);
            int furnitureDisposalCost = CalculateGarbageCost(InvoiceStatistics.Instance.GetFurnitureGarbageEvents(), schedule);
            int articleDisposalCost = CalculateGarbageCost(InvoiceStatistics.Instance.GetArticleGarbageEvents(), schedule);

            return baseCost + furnitureDisposalCost + articleDisposalCost;
        }
    }
}
