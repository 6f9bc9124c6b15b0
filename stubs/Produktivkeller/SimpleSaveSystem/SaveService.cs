// Stand-in for Produktivkeller.SimpleSaveSystem (outside toolkit): each slot is one JSON file under
// Application.persistentDataPath ("Save.json", "Save0.json", ...), written on Save and read back on Load.
using System.IO;
using Newtonsoft.Json;
using Produktivkeller.SimpleSaveSystem.Core.Save_Game_Data;
using Produktivkeller.SimpleSaveSystem.Migration;
using Produktivkeller.SimpleSaveSystem.SaveSystem.Core;
using UnityEngine;

namespace Produktivkeller.SimpleSaveSystem.Core
{
    public class SaveService : ISaveService
    {
        private int _slot = -1;
        private SaveGame _saveGame;

        public void Delete()
        {
            Delete(-1);
        }

        public void Delete(int slot)
        {
            if (File.Exists(PathOf(slot))) File.Delete(PathOf(slot));
            if (slot == _slot) _saveGame = null;
        }

        public void Load()
        {
            Load(-1);
        }

        /// <summary>
        /// A slot without a file starts as a new empty save game, written on the next Save.
        /// </summary>
        public void Load(int slot)
        {
            _slot = slot;
            var path = PathOf(slot);
            _saveGame = File.Exists(path)
                ? JsonConvert.DeserializeObject<SaveGame>(File.ReadAllText(path), SaveGameSerializer.Settings)
                : new SaveGame();
            _saveGame.OnLoad();
            MigrationMaster.ProcessSaveGame(_saveGame, slot);
        }

        public void Save()
        {
            if (_saveGame == null) return;
            _saveGame.OnWrite();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(PathOf(_slot), JsonConvert.SerializeObject(_saveGame, SaveGameSerializer.Settings));
        }

        public bool Exists(int slot)
        {
            return File.Exists(PathOf(slot));
        }

        public SaveGame GetSaveGame()
        {
            return _saveGame;
        }

        public bool SaveGameLoaded()
        {
            return _saveGame != null;
        }

        private static string PathOf(int slot)
        {
            return Path.Combine(Application.persistentDataPath, slot >= 0 ? $"Save{slot}.json" : "Save.json");
        }
    }
}
