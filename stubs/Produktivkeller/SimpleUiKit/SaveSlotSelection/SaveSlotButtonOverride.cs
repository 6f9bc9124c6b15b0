// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): what the game does when a save slot is chosen.
using UnityEngine;

namespace Produktivkeller.SimpleUiKit.Core.Save_Slot_Selection
{
    public abstract class SaveSlotButtonOverride : MonoBehaviour
    {
        /// <summary>
        /// A slot that holds a game.
        /// </summary>
        public abstract void ExecuteSelectOverride();

        /// <summary>
        /// An empty slot.
        /// </summary>
        public abstract void ExecuteAddOverride();
    }
}
