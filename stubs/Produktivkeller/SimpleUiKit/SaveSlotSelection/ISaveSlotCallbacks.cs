// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): told whether a save slot holds a game.
using Produktivkeller.SimpleSaveSystem.Core.Save_Game_Data;

namespace Produktivkeller.SimpleUiKit.Core.Save_Slot_Selection
{
    public interface ISaveSlotCallbacks
    {
        void MarkAsEmpty();
        void MarkAsAvailable(SaveGame saveGame);
    }
}
