// Stand-in for Produktivkeller.SimpleSaveSystem (outside toolkit): save games shipped with the game; none is.
namespace Produktivkeller.SimpleSaveSystem.Shipped_Save_Slot
{
    public class ShippedSaveSlot
    {
        public string saveGameJson;

        public static bool ExistsForSlot(int slot)
        {
            return false;
        }

        public static ShippedSaveSlot GetShippedSaveGameForSlot(int slot)
        {
            return null;
        }
    }
}
