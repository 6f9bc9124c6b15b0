// Stand-in for Produktivkeller.SimpleSaveSystem (outside toolkit): the save slots. -1 is the default save,
// 0 and up are numbered slots.
using Produktivkeller.SimpleSaveSystem.Core.Save_Game_Data;

namespace Produktivkeller.SimpleSaveSystem.Core
{
    public interface ISaveService
    {
        void Delete();
        void Delete(int slot);
        void Load();
        void Load(int slot);
        void Save();
        bool Exists(int slot);
        SaveGame GetSaveGame();
        bool SaveGameLoaded();
    }
}
