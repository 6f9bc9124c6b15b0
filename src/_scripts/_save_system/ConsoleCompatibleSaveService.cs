/*
 * Keeps up to three numbered save slots and one default save in an in-memory dictionary, backed by
 * the platform storage provider. The constructor starts an asynchronous startup load. It waits for
 * storage setup, then resolves slots 0 to 2, either from a shipped save or through provider
 * callbacks, and each resolved slot adds to a counter. Every public method spin-waits until
 * startup is marked finished. Load picks the current name that Save and GetSaveGame later use.
 * Save serializes through the ES3 cache and hands the bytes to the provider.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Platform;
using Produktivkeller.SimpleLogging;
using Produktivkeller.SimpleSaveSystem.Core;
using Produktivkeller.SimpleSaveSystem.Core.Save_Game_Data;
using Produktivkeller.SimpleSaveSystem.Migration;
using Produktivkeller.SimpleSaveSystem.Shipped_Save_Slot;
using UnityEngine.Rendering;

namespace _scripts._save_system
{
    public class ConsoleCompatibleSaveService : ISaveService
    {
        /// <summary>
        /// Keys are "Save" or "Save0" to "Save2". Startup fills only the slot names, and Load adds
        /// a key for any name it is asked for.
        /// </summary>
        private readonly Dictionary<string, SaveGame> _saveGameByName;
        /// <summary>
        /// Set only by CheckIfInitializationIsFinished, and every public method blocks on it.
        /// </summary>
        private bool _finishedInitialization;

        /// <summary>
        /// A value of -1 selects the default name "Save" in GetCurrentSaveGameName. Otherwise it
        /// selects that slot's name.
        /// </summary>
        private int _slot;
        /// <summary>
        /// Counts slots resolved at startup, whether shipped, absent, or load attempted with any
        /// result. Reaching 3 is one condition for finishing.
        /// </summary>
        private int _checkedSaveGames;

        public ConsoleCompatibleSaveService()
        {
            _slot = -1;
            _saveGameByName = new Dictionary<string, SaveGame>();
            // LoadSaveGames is async void, so the constructor returns while loading continues in
            // the background.
            LoadSaveGames();
        }

        private async void LoadSaveGames()
        {
            #region pre-initialization

            // Provider calls are only issued after both storage information and a platform storage
            // instance exist, and each is polled every 100 ms.
            while (!Produktivkeller.SimplePorting.Save_System.SetStorageInformation.executed)
            {
                await Task.Delay(100);
            }

            while (!PlatformProvider<IStorageProvider>.HasPlatformInstance)
            {
                await Task.Delay(100);
            }

            #endregion

            #region read existing save game data

            for (var i = 0; i < 3; i++)
            {
                if (ShippedSaveSlot.ExistsForSlot(i))
                {
                    LoadShippedSaveSlot(i);
                }
                else
                {
                    // This call is asynchronous, so the counter for this slot rises later, in
                    // OnCheckDataExistsCompleted or in OnLoadDataCompleted.
                    PlatformProvider<IStorageProvider>
                        .PlatformInstance
                        .CheckDataExists(BuildSlotSaveGameName(i), 0, OnCheckDataExistsCompleted);
                }
            }

            #endregion

            // The loop polls until all three slots are counted and the splash screen has finished.
            while (!_finishedInitialization)
            {
                CheckIfInitializationIsFinished();
                await Task.Delay(100);
            }
        }

        private void LoadShippedSaveSlot(int slot)
        {
            var slotData = ShippedSaveSlot.GetShippedSaveGameForSlot(slot);
            var saveGame = new SaveGame();

            // The shipped JSON is written into ES3's in-memory cache and then read back under key
            // "save". Shipped data thus takes the same deserialization path as platform bytes.
            var tempSettings = new ES3Settings(ES3.Location.Cache);
            ES3.SaveRaw(System.Text.Encoding.UTF8.GetBytes(slotData.saveGameJson), tempSettings);
            ES3.LoadInto("save", saveGame, tempSettings);
            _saveGameByName[BuildSlotSaveGameName(slot)] = saveGame;

            _checkedSaveGames++;
        }

        private void CheckIfInitializationIsFinished()
        {
            // All three conditions must hold, and the early return on an already finished state
            // keeps the debug log to a single message.
            if (_checkedSaveGames < 3) return;

            if (_finishedInitialization) return;

            if (!SplashScreen.isFinished) return;

            SLog.Debug("Finished checking for existing save games.");
            _finishedInitialization = true;
        }

        private void OnCheckDataExistsCompleted(string saveName, int userIndex, bool exists)
        {
            // Absent data counts the slot as checked without issuing a load.
            if (!exists)
            {
                _checkedSaveGames++;
                return;
            }

            PlatformProvider<IStorageProvider>
                .PlatformInstance
                .LoadData(saveName, userIndex, OnLoadDataCompleted);
        }

        private void OnLoadDataCompleted(string saveName, int userIndex, LoadDataResult loadDataResult, byte[] data)
        {
            // The slot is counted on every result, so a failed load still lets startup finish, but
            // only successful data is stored.
            if (loadDataResult == LoadDataResult.Success)
            {
                SLog.Debug($"Save file [{saveName}] was found.");

                var saveGame = new SaveGame();

                var tempSettings = new ES3Settings(ES3.Location.Cache);
                ES3.SaveRaw(data, tempSettings);
                ES3.LoadInto("save", saveGame, tempSettings);

                _saveGameByName.Add(saveName, saveGame);
            }

            _checkedSaveGames++;
        }

        private static void OnDeleteDataCompleted(string saveName, int userIndex, DeleteDataResult deleteDataResult)
        {
            SLog.Debug(
                $"Finished deleting [{saveName}] for user with index [{userIndex}] with result [{deleteDataResult}].");
        }

        private string BuildSlotSaveGameName(int i)
        {
            return $"Save{i}";
        }

        private string BuildDefaultSaveGameName()
        {
            return "Save";
        }

        /// <summary>
        /// For example, _slot 2 gives "Save2" and _slot -1 gives "Save".
        /// </summary>
        private string GetCurrentSaveGameName()
        {
            if (_slot >= 0)
            {
                return BuildSlotSaveGameName(_slot);
            }

            return BuildDefaultSaveGameName();
        }

        public void Delete()
        {
            // An empty loop blocks the calling thread until startup completes.
            while (!_finishedInitialization)
            {
            }

            var saveGameName = BuildDefaultSaveGameName();

            Delete(saveGameName);
        }

        public void Delete(int slot)
        {
            while (!_finishedInitialization)
            {
            }

            var saveGameName = BuildSlotSaveGameName(slot);

            Delete(saveGameName);
        }

        private void Delete(string saveGameName)
        {
            // Unknown names are ignored, so no platform delete is issued for them.
            if (!_saveGameByName.ContainsKey(saveGameName))
            {
                return;
            }

            // The entry is removed locally before the platform delete completes, and its result is
            // only logged.
            _saveGameByName.Remove(saveGameName);

            SLog.Debug($"Starting to delete save at [{saveGameName}].");

            PlatformProvider<IStorageProvider>
                .PlatformInstance
                .DeleteData(saveGameName, 0, OnDeleteDataCompleted);
        }

        public void Load()
        {
            while (!_finishedInitialization)
            {
            }

            // Resetting the slot makes later Save and GetSaveGame calls target "Save".
            _slot = -1;

            var saveGameName = BuildDefaultSaveGameName();

            Load(saveGameName);
        }

        public void Load(int slot)
        {
            while (!_finishedInitialization)
            {
            }

            _slot = slot;

            var saveGameName = BuildSlotSaveGameName(slot);

            Load(saveGameName);
        }

        private void Load(string saveGameName)
        {
            // A missing save is replaced by an empty SaveGame and stored, so after Load the name
            // always has an entry.
            if (!_saveGameByName.ContainsKey(saveGameName))
            {
                SLog.Debug($"Tried to load a save that is not available with name: [{saveGameName}]");
                SLog.Debug($"Creating a new empty save.");
                _saveGameByName[saveGameName] = new SaveGame();
            }

            var saveGame = _saveGameByName[saveGameName];
            // The SaveGame's OnLoad hook runs before it is passed to MigrationMaster.
            saveGame.OnLoad();
            MigrationMaster.ProcessSaveGame(saveGame, -1);
        }

        public void Save()
        {
            while (!_finishedInitialization)
            {
            }

            var saveGameName = GetCurrentSaveGameName();

            SLog.Debug($"Starting to save at [{saveGameName}].");

            // Nothing is written if the current name has no entry, for example before any Load.
            if (!_saveGameByName.ContainsKey(saveGameName))
            {
                return;
            }

            var saveGame = _saveGameByName[saveGameName];

            saveGame.OnWrite();

            // Serializing under key "save" into the ES3 cache and reading back the raw bytes
            // mirrors the load path, so stored bytes can be read by LoadInto.
            var tempSettings = new ES3Settings(ES3.Location.Cache);
            ES3.Save("save", saveGame, tempSettings);
            var bytes = ES3.LoadRawBytes(tempSettings);

            PlatformProvider<IStorageProvider>
                .PlatformInstance
                .SaveData(saveGameName, 0, bytes, OnSaveDataCompleted);
        }

        private void OnSaveDataCompleted(string saveName, int userIndex, SaveDataResult saveDataResult)
        {
            SLog.Debug(
                $"Finished saving [{saveName}] for user with index [{userIndex}] with result [{saveDataResult}].");
        }

        public bool Exists(int slot)
        {
            while (!_finishedInitialization)
            {
            }

            // Shipped slots report true even after Delete has removed their entry.
            if (ShippedSaveSlot.ExistsForSlot(slot))
            {
                return true;
            }

            var saveGameName = BuildSlotSaveGameName(slot);

            return _saveGameByName.ContainsKey(saveGameName);
        }

        public SaveGame GetSaveGame()
        {
            while (!_finishedInitialization)
            {
            }
            var saveGameName = GetCurrentSaveGameName();
            // The value is null when the current name has no entry.
            _saveGameByName.TryGetValue(saveGameName, out var value);
            return value;
        }

        public bool SaveGameLoaded()
        {
            while (!_finishedInitialization)
            {
            }
            // This is true once Load has found or created an entry for the current name.
            return GetSaveGame() != null;
        }
    }
}
