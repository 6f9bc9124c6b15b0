/*
 * Keeps one SaveData object in memory as the store for scenario choice, shop branding,
 * progression, workers, loans, money, time, furniture, boxes, prices, invoices and statistics, and
 * exposes getters and setters that read or change it directly. Data comes in through Inject or
 * Load: both ask the injected ISaveService for the current save game and read the object stored
 * under SAVE_DATA_KEY, or fresh defaults if there is none. Nothing reaches storage until Save
 * writes the object back under that key and asks the service to persist it. Many getters return
 * the live lists and dictionaries, so callers' edits to them are included in the next Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _scripts;
using _scripts._by_scene._scenario_selection;
using _scripts._by_scene._store._quest;
using _scripts._by_scene._store._shelf;
using _scripts._by_scene._store._worker;
using Bewildered;
using Produktivkeller.SimpleLogging;
using Produktivkeller.SimpleSaveSystem.Core;
using Produktivkeller.SimpleTools;
using JaldaLor.ShopSimulatorModding.Extension;
using JaldaLor.ShopSimulatorModding.License;
using JaldaLor.ShopSimulatorModding.Progression;
using JaldaLor.ShopSimulatorModding.Shop;
using JaldaLor.ShopSimulatorModding.Worker;
using UnityEngine;
using UnityEngine.Serialization;
using Zenject;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._delivery._article_box;
using _scripts._by_scene._store._delivery._furniture_box;
using _scripts._by_scene._store._loans;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._by_scene._store._computer._invoices_application;
using _scripts._by_scene._store._invoices;
using _scripts._by_scene._store._invoices._statistics;
using _scripts._by_scene._store._statistics;

namespace _scripts._save_system
{
    public class Persistence
    {
        /// <summary>
        /// The same key is used for reading in GetSaveGameForCurrentSlot and for writing in Save;
        /// changing it in one place only would lose existing saves on load.
        /// </summary>
        public const string SAVE_DATA_KEY = "saveData";

        /// <summary>
        /// Stays null until Inject runs, so Save, Load and the initial read cannot be used before
        /// injection.
        /// </summary>
        private ISaveService _saveService;
        /// <summary>
        /// The one object that every getter and setter works on; it is replaced as a whole whenever
        /// a save game is read.
        /// </summary>
        private SaveData _saveData;
        /// <summary>
        /// True only when the constructor was given data, and then Save returns without writing
        /// anything.
        /// </summary>
        private readonly bool _overrideForAutomatedTests;

        /// <summary>
        /// Changes memory only, like the other setters; leaving out scenarioName stores null and
        /// clears any earlier name.
        /// </summary>
        public void SetScenario(string scenarioId, ContentSource contentSource, string scenarioName = null)
        {
            _saveData.ScenarioId = scenarioId;
            _saveData.ContentSource = contentSource;
            _saveData.ScenarioName = scenarioName;
        }

        public void SetInitialShopConfiguration(string shopName, string logoId, Color color)
        {
            _saveData.ShopName = shopName;
            _saveData.LogoId = logoId;
            _saveData.Color = color;
        }

        public string GetScenarioId()
        {
            return _saveData.ScenarioId;
        }

        /// <summary>
        /// In the editor, two scenario ids override the stored source: "pet-shop" gives
        /// DevelopmentPetShop and "realistic-supermarket" gives Development. In a build, or for any
        /// other id, the saved value is returned.
        /// </summary>
        public ContentSource GetContentSource()
        {
            if (Application.isEditor && GetScenarioId() == "pet-shop")
            {
                return ContentSource.DevelopmentPetShop;
            }

            if (Application.isEditor && GetScenarioId() == "realistic-supermarket")
            {
                return ContentSource.Development;
            }

            return _saveData.ContentSource;
        }

        /// <summary>
        /// Supplied data marks the instance as a test instance, so Save never writes it; without
        /// data, in-memory defaults are used until a save game is read.
        /// </summary>
        public Persistence(SaveData saveData = null)
        {
            if (saveData != null)
            {
                _overrideForAutomatedTests = true;
                _saveData = saveData;
            }
            else
            {
                _saveData = new SaveData();
            }
        }

        /// <summary>
        /// Zenject calls this after construction. If the service already has a save game loaded,
        /// its data replaces whatever the constructor set, including supplied test data.
        /// </summary>
        [Inject]
        public void Inject(ISaveService saveService)
        {
            _saveService = saveService;
            GetSaveGameForCurrentSlot();
        }

        /// <summary>
        /// Does nothing when no save game is loaded, which keeps the current in-memory data.
        /// </summary>
        void GetSaveGameForCurrentSlot()
        {
            if (!_saveService.SaveGameLoaded()) return;

            // A save game with nothing stored under the key yields null, which is replaced by a
            // new SaveData with default values.
            SaveData saveDataMaybeNull = _saveService.GetSaveGame().Get<SaveData>(SAVE_DATA_KEY);
            _saveData = saveDataMaybeNull ?? new SaveData();

            SLog.Debug($"Loaded save game at key [{SAVE_DATA_KEY}]. Save data existed: [{saveDataMaybeNull != null}].");
        }

        /// <summary>
        /// Stores the current object into the save game first and then persists it; calling only
        /// the second step would write stale data.
        /// </summary>
        public void Save()
        {
            if (_overrideForAutomatedTests) return;

            _saveService.GetSaveGame().Set(SAVE_DATA_KEY, _saveData);
            _saveService.Save();
        }

        public void SetColor(Color color)
        {
            _saveData.Color = color;
        }

        public Color GetColor()
        {
            return _saveData.Color;
        }
        
        public string GetLogoId()
        {
            return _saveData.LogoId;
        }

        public void SetShopName(string name)
        {
            _saveData.ShopName = name;
        }
        
        public string GetShopName()
        {
            return _saveData.ShopName;
        }

        /// <summary>
        /// A null list counts as empty, so every article reads as not restocked automatically.
        /// </summary>
        public bool IsAutomaticRestockingEnabled(string articleStringId)
        {
            if (_saveData.ArticlesWithAutomaticRestocking == null)
                return false;

            return _saveData.ArticlesWithAutomaticRestocking.Contains(articleStringId);
        }

        /// <summary>
        /// Creates the list if it is null, then flips membership: an id that is present is removed,
        /// otherwise it is added, so calling twice restores the earlier state.
        /// </summary>
        public void ToggleAutomaticRestocking(string articleStringId)
        {
            if (_saveData.ArticlesWithAutomaticRestocking == null)
            {
                _saveData.ArticlesWithAutomaticRestocking = new List<string>();
            }

            if (_saveData.ArticlesWithAutomaticRestocking.Contains(articleStringId))
            {
                _saveData.ArticlesWithAutomaticRestocking.Remove(articleStringId);
                return;
            }

            _saveData.ArticlesWithAutomaticRestocking.Add(articleStringId);
        }

        /// <summary>
        /// Membership is checked by the id from GetId, not by object identity. Unlike the
        /// restocking list, this list is not checked for null.
        /// </summary>
        public bool HasUnlocked(ExtensionProgression extensionProgression)
        {
            return _saveData.UnlockedExtensionProgressionIds.Contains(extensionProgression.GetId());
        }

        public bool HasUnlocked(License license)
        {
            return _saveData.UnlockedLicenseIds.Contains(license.GetId());
        }

        public int UnlockedLicenseCount()
        {
            return _saveData.UnlockedLicenseIds.Count;
        }

        public int UnlockedExtensionProgressionsCount()
        {
            return _saveData.UnlockedExtensionProgressionIds.Count;
        }

        /// <summary>
        /// Searches only licenses that pass HasUnlocked, takes the first one whose ContainsShopItem
        /// accepts the item, and turns that license, or null if none matches, into the bool result.
        /// </summary>
        public bool IsShopItemUnlockedByLicense(List<License> allLicences, IShopItem shopItem)
        {
            return allLicences
                .Where(HasUnlocked)
                .FirstOrDefault(license => license.ContainsShopItem(shopItem));
        }

        public bool HasCompleted(QuestId questId)
        {
            return _saveData.CompletedQuests.Contains(questId);
        }

        /// <summary>
        /// Adds the id only if it is new and the list has fewer than 8 entries. Once 8 ids are
        /// stored, further unlocks are ignored without any signal, and HasUnlocked stays false for
        /// them.
        /// </summary>
        public void Unlock(ExtensionProgression extensionProgression)
        {
            if (!_saveData.UnlockedExtensionProgressionIds.Contains(extensionProgression.GetId()) &&
                _saveData.UnlockedExtensionProgressionIds.Count < 8)
                _saveData.UnlockedExtensionProgressionIds.Add(extensionProgression.GetId());
        }

        /// <summary>
        /// Duplicates are skipped, so unlocking twice leaves UnlockedLicenseCount unchanged.
        /// </summary>
        public void Unlock(License license)
        {
            if (!_saveData.UnlockedLicenseIds.Contains(license.GetId()))
                _saveData.UnlockedLicenseIds.Add(license.GetId());
        }

        /// <summary>
        /// Only this setter writes CompletionRate; Persistence has no getter for it.
        /// </summary>
        public void UpdateCompletionRate(float completionRate)
        {
            _saveData.CompletionRate = completionRate;
        }

        /// <summary>
        /// A worker whose id is already in the list is ignored, so a second Hire does not move the
        /// worker to another furnitureUniqueId.
        /// </summary>
        public void Hire(Worker worker, string furnitureUniqueId)
        {
            if (_saveData.Cashiers.Any(w => w.workerId == worker.GetId())) return;
            
            _saveData.Cashiers.Add(new WorkerData { workerId = worker.GetId(), furnitureUniqueId = furnitureUniqueId});
        }

        public void Fire(Worker worker)
        {
            // The matches are copied into a new list first, because removing from Cashiers while
            // its Where query is still being enumerated would throw; every entry with the id is
            // removed.
            foreach (WorkerData workerToRemove in new List<WorkerData>(_saveData.Cashiers.Where(w => w.workerId == worker.GetId())))
            {
                _saveData.Cashiers.Remove(workerToRemove);
            }
        }

        /// <summary>
        /// Returns the stored list itself, so additions or removals by the caller change the saved
        /// cashiers.
        /// </summary>
        public List<WorkerData> GetCashiers()
        {
            return _saveData.Cashiers;
        }

        public void Complete(QuestId questId)
        {
            if (!_saveData.CompletedQuests.Contains(questId))
                _saveData.CompletedQuests.Add(questId);
        }
        
        /// <summary>
        /// Any worker not in the cashier list has no role: not hired (the worker application hires on Role.None).
        /// </summary>
        public Role GetRole(string workerId)
        {
            if (_saveData.Cashiers.Any(w => w.workerId == workerId))
            {
                return Role.Cashier;
            }
            
            return Role.None;
        }

        /// <summary>
        /// Builds new ActiveLoan instances from each stored loan's serialized data and copied
        /// fields, and ToList runs this right away instead of deferring it.
        /// </summary>
        public IEnumerable<ActiveLoan> GetActiveLoans()
        {
            return _saveData.ActiveLoans
                .Select(loan => new ActiveLoan(loan.serializableLoanData.ToLoanData(), loan.startDay, loan.dayOfNextInvoice, loan.guidOfMostRecentInvoice))
                .ToList();
        }

        /// <summary>
        /// Stores a newly built ActiveLoan made from the given loan's data and fields, not the
        /// passed instance.
        /// </summary>
        public void AddActiveLoan(ActiveLoan activeLoan)
        {
            var loanToAdd = new ActiveLoan(activeLoan.GetLoanData(), activeLoan.startDay, activeLoan.dayOfNextInvoice, activeLoan.guidOfMostRecentInvoice);
            _saveData.ActiveLoans.Add(loanToAdd);
        }
        
        public void RemoveActiveLoan(ActiveLoan activeLoan)
        {
            SLog.Debug($"RemoveActiveLoan called for LoanId: {activeLoan.GetLoanData().LoanId}");

            // Loans are matched by loan id, not by reference, and only the first match is removed;
            // an unknown id only logs a message.
            var loanToRemove = _saveData.ActiveLoans.FirstOrDefault(loan => loan.serializableLoanData.loanId == activeLoan.GetLoanData().LoanId);
            if (loanToRemove != null)
            {
                _saveData.ActiveLoans.Remove(loanToRemove);
                SLog.Debug($"Removed loan with LoanId: {activeLoan.GetLoanData().LoanId}");
            }
            else
            {
                SLog.Debug($"Loan with LoanId: {activeLoan.GetLoanData().LoanId} not found.");
            }
        }
        
        /// <summary>
        /// Returns the same value as UnlockedExtensionProgressionsCount.
        /// </summary>
        public int GetNumberOfUnlockedExtensions()
        {
            return _saveData.UnlockedExtensionProgressionIds.Count;
        }
        
        public int GetLevel()
        {
            return _saveData.Level;
        }
        
        public void SetLevel(int level)
        {
            _saveData.Level = level;
        }

        public int GetXpInCurrentLevel()
        {
            return _saveData.ProgressToNextLevel;
        }

        public void SetXpInCurrentLevel(int progress)
        {
            _saveData.ProgressToNextLevel = progress;
        }

        /// <summary>
        /// Creates the list if it is null and skips ids already tracked, so each id is stored once.
        /// </summary>
        public void TrackAlreadySeenShopItem(string shopItemStringId)
        {
            if (_saveData.AlreadySeenShopItems == null)
            {
                _saveData.AlreadySeenShopItems = new List<string>();
            }
            
            if(_saveData.AlreadySeenShopItems.Contains(shopItemStringId))
                return;
            
            _saveData.AlreadySeenShopItems.Add(shopItemStringId);
        }

        /// <summary>
        /// A null list means nothing has been seen yet.
        /// </summary>
        public bool HasAlreadySeenShopItem(string shopItemStringId)
        {
            if (_saveData.AlreadySeenShopItems == null)
                return false;
            
            return _saveData.AlreadySeenShopItems.Contains(shopItemStringId);
        }
        
        public int GetMoneyInCents()
        {
            return _saveData.MoneyInCents;
        }
        
        public void SetMoneyInCents(int moneyInCents)
        {
            _saveData.MoneyInCents = moneyInCents;
        }

        public int GetDay()
        {
            return _saveData.Day;
        }
        
        public void SetDay(int day)
        {
            _saveData.Day = day;
        }
        
        public float GetMinutesSinceMidnight()
        {
            return _saveData.MinutesSinceMidnight;
        }
        
        public void SetMinutesSinceMidnight(float minutesSinceMidnight)
        {
            _saveData.MinutesSinceMidnight = minutesSinceMidnight;
        }

        public StatisticsSnapshot GetStatisticsSnapshotLifetime()
        {
            return _saveData.SerializableStatisticsSnapshotLifetime.ToStatisticsSnapshot();
        }

        public void SetStatisticsSnapshotLifetime(StatisticsSnapshot snapshot)
        {
            _saveData.SerializableStatisticsSnapshotLifetime = snapshot.ToSerializable();
        }
        
        public StatisticsSnapshot GetStatisticsSnapshotToday()
        {
            return _saveData.SerializableStatisticsSnapshotToday.ToStatisticsSnapshot();
        }

        public void SetStatisticsSnapshotToday(StatisticsSnapshot snapshot)
        {
            _saveData.SerializableStatisticsSnapshotToday = snapshot.ToSerializable();
        }
        
        /// <summary>
        /// Returns the stored list; SetDailyPriceChangeData-style replacement is done by
        /// SetDailyInvoices, which swaps in the given list reference.
        /// </summary>
        public List<SerializableInvoiceData> GetDailyInvoices()
        {
            return _saveData.DailyInvoices;
        }

        public void SetDailyInvoices(List<SerializableInvoiceData> invoices)
        {
            _saveData.DailyInvoices = invoices;
        }
        
        /// <summary>
        /// When a type has no stored schedule, a default is built from its base interval with
        /// arguments interval, twice the interval and 0 (a base of 7 gives 7, 14, 0). This default
        /// is not stored; only SetInvoiceSchedule writes an entry.
        /// </summary>
        public InvoiceSchedule GetInvoiceSchedule(InvoiceType type)
        {
            if (_saveData.InvoiceSchedules.ContainsKey(type))
                return _saveData.InvoiceSchedules[type];

            var interval = InvoiceScheduler.GetBaseInterval(type);
            return new InvoiceSchedule(interval, 2*interval, 0);
        }

        public void SetInvoiceSchedule(InvoiceType type, InvoiceSchedule schedule)
        {
            _saveData.InvoiceSchedules[type] = schedule;
        }
        
        /// <summary>
        /// The slot must be loaded in the service before it is read; reversing the two calls would
        /// read the previous slot's data.
        /// </summary>
        public void Load(int clickedSaveSlot)
        {
            _saveService.Load(clickedSaveSlot);
            GetSaveGameForCurrentSlot();
        }

        /// <summary>
        /// Adds or overwrites the entry for the id.
        /// </summary>
        public void SetFurnitureData(string uniqueId, FurnitureData data)
        {
            _saveData.FurnitureDataById[uniqueId] = data;
        }
        
        public bool InitialFurnitureWasSpawned()
        {
            return _saveData.InitialFurnitureWasSpawned;
        }
        
        public void RememberThatInitialFurnitureWasSpawned()
        {
            _saveData.InitialFurnitureWasSpawned = true;
        }

        public Dictionary<string, FurnitureData> GetAllFurnitureData()
        {
            return _saveData.FurnitureDataById;
        }
        
        /// <summary>
        /// An unknown id is ignored.
        /// </summary>
        public void RemoveFurnitureData(string furnitureId)
        {
            if (!_saveData.FurnitureDataById.ContainsKey(furnitureId))
            {
                return;
            }
            
            _saveData.FurnitureDataById.Remove(furnitureId);
        }
        
        public Dictionary<string, Dictionary<int, ShelfCompartmentData>> GetAllShelfCompartmentData()
        {
            return _saveData.ShelfCompartmentDataByFurnitureId;
        }
        
        /// <summary>
        /// Creates the inner index dictionary the first time a furniture id is used, then adds or
        /// overwrites the compartment at that index.
        /// </summary>
        public void SetShelfCompartmentData(string furnitureId, int index, ShelfCompartmentData data)
        {
            if (!_saveData.ShelfCompartmentDataByFurnitureId.ContainsKey(furnitureId))
                _saveData.ShelfCompartmentDataByFurnitureId[furnitureId] = new Dictionary<int, ShelfCompartmentData>();
            
            _saveData.ShelfCompartmentDataByFurnitureId[furnitureId][index] = data;
        }
        
        /// <summary>
        /// Removes every compartment of that furniture at once; an unknown id is ignored.
        /// </summary>
        public void RemoveShelfCompartmentData(string furnitureId)
        {
            if (!_saveData.ShelfCompartmentDataByFurnitureId.ContainsKey(furnitureId))
            {
                return;
            }
            
            _saveData.ShelfCompartmentDataByFurnitureId.Remove(furnitureId);
        }
        
        public Dictionary<string, int> GetPricePerArticleId()
        {
            return _saveData.PricePerArticleId;
        }

        public void SetPricePerArticleId(string articleId, int price)
        {
            _saveData.PricePerArticleId[articleId] = price;
        }

        public Dictionary<string, FurnitureBoxData> GetAllFurnitureBoxData()
        {
            return _saveData.furnitureBoxDataById;
        }

        /// <summary>
        /// Adds or overwrites by id, like the article box methods below; Remove on an unknown id
        /// has no effect.
        /// </summary>
        public void AddFurnitureBoxData(string furnitureBoxId, FurnitureBoxData data)
        {
            _saveData.furnitureBoxDataById[furnitureBoxId] = data;
        }

        public void RemoveFurnitureBoxData(string furnitureBoxId)
        {
            _saveData.furnitureBoxDataById.Remove(furnitureBoxId);
        }

        public Dictionary<string, ArticleBoxData> GetAllArticleBoxData()
        {
            return _saveData.articleBoxDataById;
        }

        public void AddArticleBoxData(string articleBoxId, ArticleBoxData data)
        {
            _saveData.articleBoxDataById[articleBoxId] = data;
        }

        public void RemoveArticleBoxData(string articleBoxId)
        {
            _saveData.articleBoxDataById.Remove(articleBoxId);
        }
        
        public DailyPriceChangeData GetDailyPriceChangeData()
        {
            return _saveData.DailyPriceChangeData;
        }
        
        public void SetDailyPriceChangeData(DailyPriceChangeData data)
        {
            _saveData.DailyPriceChangeData = data;
        }

        /// <summary>
        /// Static and independent of save data; each call returns a new random GUID string.
        /// </summary>
        public static string GenerateGuid()
        {
            return Guid.NewGuid().ToString();
        }
        
        /// <summary>
        /// Replaces only the unlocked-license id list of the lifetime snapshot with the Value of
        /// each entry; other snapshot fields are left unchanged. The three setters below follow the
        /// same pattern for today and for extension progressions.
        /// </summary>
        public void SetStatisticsSnapshot_UnlockedLicensesLifetime(
            StatisticsSnapshot_UnlockedLicenses statisticsSnapshotUnlockedLicensesLifetime)
        {
            _saveData.SerializableStatisticsSnapshotLifetime.UnlockedLicenseIds = statisticsSnapshotUnlockedLicensesLifetime.UnlockedLicenseIds.Select(u => u.Value).ToList();
        }
        
        public void SetStatisticsSnapshot_UnlockedLicensesToday(StatisticsSnapshot_UnlockedLicenses statisticsSnapshotUnlockedLicensesToday)
        {
            _saveData.SerializableStatisticsSnapshotToday.UnlockedLicenseIds = statisticsSnapshotUnlockedLicensesToday.UnlockedLicenseIds.Select(u => u.Value).ToList();
        }

        public void SetStatisticsSnapshot_UnlockedExtensionProgressionLifetime(
            StatisticsSnapshot_UnlockedExtensionProgressions statisticsSnapshotUnlockedExtensionProgressionLifetime)
        {
            _saveData.SerializableStatisticsSnapshotLifetime.UnlockedExtensionProgressionIds = statisticsSnapshotUnlockedExtensionProgressionLifetime.UnlockedExtensionProgressionIds.Select(u => u.Value).ToList();
        }
        
        public void SetStatisticsSnapshot_UnlockedExtensionProgressionsToday(StatisticsSnapshot_UnlockedExtensionProgressions statisticsSnapshotUnlockedExtensionProgressionsToday)
        {
            _saveData.SerializableStatisticsSnapshotToday.UnlockedExtensionProgressionIds = statisticsSnapshotUnlockedExtensionProgressionsToday.UnlockedExtensionProgressionIds.Select(u => u.Value).ToList();
        }

        public StatisticsSnapshot_UnlockedLicenses GetStatisticsSnapshot_UnlockedLicensesLifetime()
        {
            return _saveData.SerializableStatisticsSnapshotLifetime.ToStatisticsSnapshot_UnlockedLicenses();
        }
        
        public StatisticsSnapshot_UnlockedLicenses GetStatisticsSnapshot_UnlockedLicensesToday()
        {
            return _saveData.SerializableStatisticsSnapshotToday.ToStatisticsSnapshot_UnlockedLicenses();
        }

        public StatisticsSnapshot_UnlockedExtensionProgressions GetStatisticsSnapshot_UnlockedExtensionProgressionLifetime()
        {
            return _saveData.SerializableStatisticsSnapshotLifetime.ToStatisticsSnapshot_UnlockedExtensionProgressions();
        }
        
        public StatisticsSnapshot_UnlockedExtensionProgressions GetStatisticsSnapshot_UnlockedExtensionProgressionsToday()
        {
            return _saveData.SerializableStatisticsSnapshotToday.ToStatisticsSnapshot_UnlockedExtensionProgressions();
        }
        
        public InvoiceStatisticsData GetInvoiceStatisticsData()
        {
            return _saveData.InvoiceStatisticsData;
        }

        public void SetInvoiceStatisticsData(InvoiceStatisticsData data)
        {
            _saveData.InvoiceStatisticsData = data;
        }
        
        /// <summary>
        /// An id that has never been set reads as a streak of 0.
        /// </summary>
        public int GetAdvertisementStreak(string uniqueId)
        {
            if (_saveData.AdvertisementStreaks.ContainsKey(uniqueId))
                return _saveData.AdvertisementStreaks[uniqueId];

            return 0;
        }
        
        public void SetAdvertisementStreak(string uniqueId, int streak)
        {
            _saveData.AdvertisementStreaks[uniqueId] = streak;
        }
        
        /// <summary>
        /// Adds each article id only once; the check reuses CustomerIsInterestedInArticle.
        /// </summary>
        public void AddArticleThatCustomersAreInterestedIn(string articleId)
        {
            if (!CustomerIsInterestedInArticle(articleId))
            {
                _saveData.ArticlesThatCustomersAreInterestedIn.Add(articleId);
            }
        }

        public bool CustomerIsInterestedInArticle(string articleId)
        {
            return _saveData.ArticlesThatCustomersAreInterestedIn.Contains(articleId);
        }
    }
}
