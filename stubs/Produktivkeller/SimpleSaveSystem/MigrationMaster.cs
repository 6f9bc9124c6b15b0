// Stand-in for Produktivkeller.SimpleSaveSystem (outside toolkit): save game migrations; there are none.
using Produktivkeller.SimpleSaveSystem.Core.Save_Game_Data;

namespace Produktivkeller.SimpleSaveSystem.Migration
{
    public static class MigrationMaster
    {
        public static SaveGame ProcessSaveGame(SaveGame saveGame, int slot)
        {
            return saveGame;
        }
    }
}
