/*
 * Defines the serializable object that Persistence stores as a whole under one key, holding every
 * saved field of a run. The constructor and field initializers set the values of a new game, so
 * lists and dictionaries start empty instead of null, the shop starts with default branding on day
 * 1 at level 1, and the starting money depends on the active sub-brand. Empty is a named way to
 * get the same defaults.
 */
using System;
using System.Collections.Generic;
using _scripts._by_scene._store._quest;
using UnityEngine;
using UnityEngine.Serialization;
using Bewildered;
using _scripts._by_scene._scenario_selection;
using _scripts._sub_brand;
using _scripts._by_scene._store._worker;
using _scripts._by_scene._store._loans;
using _scripts._by_scene._store._computer._invoices_application;
using _scripts._by_scene._store._statistics;
using _scripts._by_scene._store._invoices;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._shelf;
using _scripts._by_scene._store._delivery._article_box;
using _scripts._by_scene._store._delivery._furniture_box;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._by_scene._store._invoices._statistics;

namespace _scripts._save_system
{
    /// <summary>
    /// Public fields are what gets serialized, so renaming one changes what is read from existing
    /// saves.
    /// </summary>
    [Serializable]
    public class SaveData
    {
        public string ScenarioId;
        public string ScenarioName;
        public float CompletionRate;
        public ContentSource ContentSource;
        public string ShopName;
        public string LogoId;
        public Color Color;
        public List<string> UnlockedExtensionProgressionIds;
        public List<string> UnlockedLicenseIds;
        public List<QuestId> CompletedQuests;
        public List<WorkerData> Cashiers;
        /// <summary>
        /// Holds ActiveLoan objects, while Persistence reads loan.serializableLoanData from each
        /// entry and rebuilds loans from it.
        /// </summary>
        public List<ActiveLoan> ActiveLoans;
        public int Level;
        public int ProgressToNextLevel;
        /// <summary>
        /// Money is stored in whole cents as an int.
        /// </summary>
        public int MoneyInCents;
        
        public int Day;
        /// <summary>
        /// Stored as minutes counted from midnight; 8 * 60 = 480 in the constructor is 08:00.
        /// </summary>
        public float MinutesSinceMidnight;
        public List<SerializableInvoiceData> DailyInvoices;
        public List<string> AlreadySeenShopItems;
        public List<string> ArticlesWithAutomaticRestocking;

        public SerializableStatisticsSnapshot SerializableStatisticsSnapshotLifetime;
        public SerializableStatisticsSnapshot SerializableStatisticsSnapshotToday;
        public Dictionary<InvoiceType, InvoiceSchedule> InvoiceSchedules;
        public Dictionary<string, FurnitureData> FurnitureDataById;
        public Dictionary<string, Dictionary<int, ShelfCompartmentData>> ShelfCompartmentDataByFurnitureId;

        public bool InitialFurnitureWasSpawned;
        /// <summary>
        /// These initializers run before the constructor body, so these fields are also non-null on
        /// a new object.
        /// </summary>
        public Dictionary<string, int> PricePerArticleId = new();
        public Dictionary<string, FurnitureBoxData> furnitureBoxDataById = new();
        public Dictionary<string, ArticleBoxData> articleBoxDataById = new();

        public DailyPriceChangeData DailyPriceChangeData = new ();
        public InvoiceStatisticsData InvoiceStatisticsData = new ();
        public Dictionary<string, int> AdvertisementStreaks = new();
        public List<string> ArticlesThatCustomersAreInterestedIn = new();
        
        /// <summary>
        /// Sets the defaults for a new game; sub-brand, logo, color and name values come from here
        /// unless SetInitialShopConfiguration overwrites them.
        /// </summary>
        public SaveData()
        {
            LogoId = "clubs";
            Color = Color.black;

            ShopName = "Corner Market";

            UnlockedExtensionProgressionIds = new List<string>();
            UnlockedLicenseIds = new List<string>();
            CompletedQuests = new List<QuestId>();
            Cashiers = new List<WorkerData>();
            AlreadySeenShopItems = new List<string>();
            ArticlesWithAutomaticRestocking = new List<string>();
            ActiveLoans = new ();

            Level = 1;
            ProgressToNextLevel = 0;
            // PetShop starts with 3000 cents (30.00) and every other sub-brand starts with 5000
            // cents (50.00).
            MoneyInCents = SubBrandProvider.SubBrand == SubBrand.PetShop ? 3000 : 5000;
            Day = 1;
            MinutesSinceMidnight = 8 * 60;
            SerializableStatisticsSnapshotLifetime = new();
            SerializableStatisticsSnapshotToday = new();
            DailyInvoices = new();
            // A UDictionary instance is stored in a Dictionary-typed field, so it must be a
            // Dictionary subtype.
            InvoiceSchedules = new UDictionary<InvoiceType, InvoiceSchedule>();
            FurnitureDataById = new Dictionary<string, FurnitureData>();
            ShelfCompartmentDataByFurnitureId = new Dictionary<string, Dictionary<int, ShelfCompartmentData>>();
            InitialFurnitureWasSpawned = false;
        }

        /// <summary>
        /// Same result as calling the constructor directly.
        /// </summary>
        public static SaveData Empty()
        {
            return new SaveData();
        }
    }
}
