using System.IO;
using Newtonsoft.Json.Linq;
using Tests.Store;
using Xunit;

namespace Tests.Store3
{
    /// <summary>The store saves itself; its slot loaded again from the start screen gives back what was saved.</summary>
    public class SaveRoundTripTest : StoreTest
    {
        /// <summary>What Persistence keeps in the slot's file (the save game's play time aside).</summary>
        private string SavedData() => (string)JObject.Parse(File.ReadAllText(Path.Combine(DataPath, "Save0.json")))["data"]["saveData"];

        [Fact]
        public void ASavedStoreLoadsBackEqualFromItsSlot()
        {
            EnterStore();
            Type("press Menu", "click Menu Button - Main Menu", "wait 3");
            string saved = SavedData();

            Restart("Start Screen");
            Type("press Jump", "wait 1", "click Single Player", "wait 1", "click Save Slot 1", "wait 5");
            Assert.Contains("scenes: Photon Fusion, Store", Shown());
            Assert.Contains("Shop Name: " + ShopName, Shown());
            Type("click Confirm", "press Menu", "click Menu Button - Main Menu", "wait 3");
            Assert.Equal(saved, SavedData());
        }
    }
}
