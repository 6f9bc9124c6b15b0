/*
 * Holds the store's billing records that the cost calculators read: extensions with their rates
 * and start day, furniture power days, and disposal and delivery events keyed by identifier. On
 * initialisation it registers itself as Instance and, on the server, loads the tracking
 * dictionaries from persistence; changes are written back through SaveData. The getters return the
 * live dictionaries, so a calculator sees every record added before it runs.
 */
using System.Collections.Generic;
using _scripts._by_scene._store._common;
using _scripts._save_system;
using _scripts._by_scene._store._time;
using _scripts;
using _modules._simple_fusion._scripts._core;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._invoices._statistics
{
    public class InvoiceStatistics : MonoBehaviourInStore
    {
        // Singleton Instance
        public static InvoiceStatistics Instance { get; private set; }
        
        public const int RENT_FOR_START_AREA_PER_DAY = 199;
        
        [Inject] private Persistence _persistence;
        /// <summary>
        /// Tells whether this instance is the server; only the server loads and saves.
        /// </summary>
        [Inject] private FusionCore _fusionCore;
        /// <summary>
        /// The data object loaded from persistence; SaveData writes the six dictionaries back into
        /// it before storing it.
        /// </summary>
        private InvoiceStatisticsData _invoiceStatisticsData;
        /// <summary>
        /// Keyed by extension id; one entry per id, replaced when the same id is tracked again.
        /// </summary>
        private Dictionary<string, ExtensionCost> _extensionCostTracking;
        private Dictionary<string, FurniturePowerCost> _furniturePowerCostTracking;
        /// <summary>
        /// Garbage and delivery records keep a list per identifier, so one identifier can hold
        /// several events on different days.
        /// </summary>
        private Dictionary<string, List<DisposalCost>> _furnitureGarbageTracking;
        private Dictionary<string, List<DisposalCost>> _articleGarbageTracking;
        private Dictionary<string, List<DeliveryCost>> _furnitureDeliveryTracking;
        private Dictionary<string, List<DeliveryCost>> _articleDeliveryTracking;

        /* EXAMPLE _invoiceStatisticsData STRUCTURE:
         {
           "ExtensionCostTracking": {
             "ExtensionIdentifier": {
               "DailyRentCost": 199,
               "DailyPowerCost": 50,
               "StartDay": 1
             }
           },
           "FurniturePowerCostTracking": {
             "FurnitureId1": {
               "DailyPowerCost": 10,
               "ActiveDays": [1, 2, 4, 5]  // Days the furniture was plugged in
             },
             "FurnitureId2": {
               "DailyPowerCost": 20,
               "ActiveDays": [1, 3, 5]
             }
           },
           "FurnitureGarbageTracking": {
             "FurnitureIdentifier": [
               {
                 "Cost": 10,
                 "DayDisposed": 2
               }
             ]
           },
           "ArticleGarbageTracking": {
             "ArticleIdentifier": [
               {
                 "Cost": 2,
                 "DayDisposed": 3
               }
             ]
           },
           "FurnitureDeliveryTracking": {
             "FurnitureIdentifier": [
               {
                 "Cost": 50,
                 "DayDelivered": 1
               }
             ]
           },
           "ArticleDeliveryTracking": {
             "ArticleIdentifier": [
               {
                 "Cost": 10,
                 "DayDelivered": 3
               }
             ]
           }
         }
         */

        protected override void OnInitializeInStore()
        {
            // Instance is set on every peer, while data is loaded only on the server.
            Instance = this;
            
            LoadData();
        }
        
        private void LoadData()
        {
            // Clients return here, leaving every tracking dictionary unset.
            if (_fusionCore.IsServer == false)
            {
                return;
            }
            // The fields point at the dictionaries inside the loaded data object, so changes to
            // them change that object too.
            _invoiceStatisticsData = _persistence.GetInvoiceStatisticsData();
            _extensionCostTracking = _invoiceStatisticsData.ExtensionCostTracking;
            _furniturePowerCostTracking = _invoiceStatisticsData.FurniturePowerCostTracking;
            _furnitureGarbageTracking = _invoiceStatisticsData.FurnitureGarbageTracking;
            _articleGarbageTracking = _invoiceStatisticsData.ArticleGarbageTracking;
            _furnitureDeliveryTracking = _invoiceStatisticsData.FurnitureDeliveryTracking;
            _articleDeliveryTracking = _invoiceStatisticsData.ArticleDeliveryTracking;
        }
        
        private void SaveData()
        {
            // Only the server persists the statistics.
            if (_fusionCore.IsServer == false)
            {
                return;
            }
            // Reassigns the tracked dictionaries into the data object, then hands it to
            // persistence as a whole.
            _invoiceStatisticsData.ExtensionCostTracking = _extensionCostTracking;
            _invoiceStatisticsData.FurniturePowerCostTracking = _furniturePowerCostTracking;
            _invoiceStatisticsData.FurnitureGarbageTracking = _furnitureGarbageTracking;
            _invoiceStatisticsData.ArticleGarbageTracking = _articleGarbageTracking;
            _invoiceStatisticsData.FurnitureDeliveryTracking = _furnitureDeliveryTracking;
            _invoiceStatisticsData.ArticleDeliveryTracking = _articleDeliveryTracking;
            _persistence.SetInvoiceStatisticsData(_invoiceStatisticsData);
        }
        
        /// <summary>
        /// Records an extension from today on with the given daily rates and saves at once.
        /// Tracking an id again replaces its entry and resets its start day, so an existing id
        /// tracked on day 9 is billed from day 9 at the new rates.
        /// </summary>
        public void TrackExtensionCosts(string id, int rentPerDay, int powerPerDay)
        {
            int currentDay = Day.Instance.DayValue;
            ExtensionCost extensionCost = new ExtensionCost()
            {
                DailyRentCost = rentPerDay,
                DailyPowerCost = powerPerDay,
                StartDay = currentDay
            };
            
            _extensionCostTracking[id] = extensionCost;
            SaveData();
        }

        public void TrackFurniturePowerCost(string furnitureId, int dailyPowerCost)
        {
        }

        public void TrackFurnitureDisposal(string identifier, int cost)
        {
        }
        
        public void TrackArticleDisposal(string identifier, int cost)
        {
        }
        
        public void TrackFurnitureDelivery(string identifier, int cost)
        {
        }
        
        public void TrackArticleDelivery(string identifier, int cost)
        {
        }

        /// <summary>
        /// Each getter returns the live dictionary, not a copy; changes made through it reach the
        /// saved data only when SaveData next runs.
        /// </summary>
        public Dictionary<string, ExtensionCost> GetExtensionCostTracking()
        {
            return _extensionCostTracking;
        }
        public Dictionary<string, FurniturePowerCost> GetFurnitureCostTracking()
        {
            return _furniturePowerCostTracking;
        }
        public Dictionary<string, List<DisposalCost>> GetFurnitureGarbageEvents()
        {
            return _furnitureGarbageTracking;
        }
        public Dictionary<string, List<DisposalCost>> GetArticleGarbageEvents()
        {
            return _articleGarbageTracking;
        }
        public Dictionary<string, List<DeliveryCost>> GetFurnitureDeliveryEvents()
        {
            return _furnitureDeliveryTracking;
        }
        public Dictionary<string, List<DeliveryCost>> GetArticleDeliveryEvents()
        {
            return _articleDeliveryTracking;
        }
    }
}
