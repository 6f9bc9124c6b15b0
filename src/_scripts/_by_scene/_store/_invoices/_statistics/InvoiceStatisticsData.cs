/*
 * The serializable shape of the billing records, one dictionary per kind of record, stored and
 * loaded whole by persistence.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _scripts._by_scene._store._invoices._statistics
{
    [System.Serializable]
    public class InvoiceStatisticsData
    {
        public Dictionary<string, ExtensionCost> ExtensionCostTracking;
        public Dictionary<string, FurniturePowerCost> FurniturePowerCostTracking;
        public Dictionary<string, List<DisposalCost>> FurnitureGarbageTracking;
        public Dictionary<string, List<DisposalCost>> ArticleGarbageTracking;
        public Dictionary<string, List<DeliveryCost>> FurnitureDeliveryTracking;
        public Dictionary<string, List<DeliveryCost>> ArticleDeliveryTracking;
        
        /// <summary>
        /// Every dictionary starts empty rather than null, so a fresh object can be iterated by the
        /// calculators and bills as zero records.
        /// </summary>
        public InvoiceStatisticsData()
        {
            ExtensionCostTracking = new Dictionary<string, ExtensionCost>();
            FurniturePowerCostTracking = new Dictionary<string, FurniturePowerCost>();
            FurnitureGarbageTracking = new Dictionary<string, List<DisposalCost>>();
            ArticleGarbageTracking = new Dictionary<string, List<DisposalCost>>();
            FurnitureDeliveryTracking = new Dictionary<string, List<DeliveryCost>>();
            ArticleDeliveryTracking = new Dictionary<string, List<DeliveryCost>>();
        }
    }
}
