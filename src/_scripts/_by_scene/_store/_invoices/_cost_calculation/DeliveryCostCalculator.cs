using System.Collections.Generic;
using System.Linq;
using _scripts._by_scene._store._invoices._statistics;

namespace _scripts._by_scene._store._invoices._cost_calculation
{
    /// <summary>
    /// Delivery bill = 100 per day in the period, plus furniture delivery costs, plus article costs
    /// on days with heavy deliveries.
    /// </summary>
    public class DeliveryCostCalculator : CostCalculatorBase
    {
        private const int BASE_COST_PER_DAY = 100;
        private const int FREE_SHIPMENTS_PER_DAY = 10;

        public override int CalculateCost(InvoiceSchedule schedule)
        {
            int baseCost = CalculateBaseCost(BASE_COST_PER_DAY, schedule);
            int furnitureDeliveryCost = CalculateFurnitureDeliveryCost(schedule, InvoiceStatistics.Instance.GetFurnitureDeliveryEvents());
            int articleDeliveryCost = CalculateArticleDeliveryCost(schedule, InvoiceStatistics.Instance.GetArticleDeliveryEvents());

            return baseCost + furnitureDeliveryCost + articleDeliveryCost;
        }

        private int CalculateFurnitureDeliveryCost(InvoiceSchedule schedule, Dictionary<string, List<DeliveryCost>> deliveryEvents)
        {
            return deliveryEvents.Values.SelectMany(list => list).Where(e => e.DayDelivered > schedule.dayOfPreviousInvoice && e.DayDelivered <= schedule.dayOfInvoice).Sum(e => e.Cost);
        }

        /// <summary>
        /// Article deliveries cost nothing on a day with up to 10 of them. With 11 or more, every
        /// shipment that day is charged, not just the extra ones. The period excludes the previous
        /// issue day and includes the issue day.
        /// </summary>
        private int CalculateArticleDeliveryCost(InvoiceSchedule schedule, Dictionary<string, List<DeliveryCost>> deliveryEvents)
        {
            // Group delivery events by delivery day
            var groupedDeliveryEvents = new Dictionary<int, List<DeliveryCost>>();
            foreach (var eventList in deliveryEvents.Values)
            {
                foreach (var deliveryCost in eventList)
                {
                    if (deliveryCost.DayDelivered > schedule.dayOfPreviousInvoice && deliveryCost.DayDelivered <= schedule.dayOfInvoice)
                    {
                        if (!groupedDeliveryEvents.ContainsKey(deliveryCost.DayDelivered))
                        {
                            groupedDeliveryEvents[deliveryCost.DayDelivered] = new List<DeliveryCost>();
                        }
                        groupedDeliveryEvents[deliveryCost.DayDelivered].Add(deliveryCost);
                    }
                }
            }

            int totalCost = 0;
            // Calculate costs considering the free shipments per day
            foreach (var dayEvents in groupedDeliveryEvents)
            {
                if (dayEvents.Value.Count > FREE_SHIPMENTS_PER_DAY)
                {
                    totalCost += dayEvents.Value.Sum(e => e.Cost); // Add full cost if more than 10 shipments in a day
                }
            }

            return totalCost;
        }
    }
}
