using System.IO;
using Tests.Store;
using Xunit;

namespace Tests.Store3
{
    /// <summary>The store saves itself; its slot loaded again from the start screen gives back what was saved.</summary>
    public class SaveRoundTripTest : StoreTest
    {
        private string SaveFile => Path.Combine(DataPath, "Save0.json");

        [Fact]
        public void ASavedStoreLoadsBackEqualFromItsSlot()
        {
            EnterStore();
            Type("press Menu", "click Menu Button - Main Menu", "wait 3");
            string saved = File.ReadAllText(SaveFile);

            Restart("Start Screen");
            Type("press Jump", "wait 1", "click Single Player", "wait 1", "click Save Slot 1", "wait 5");
            Assert.Contains("scenes: Photon Fusion, Store", Shown());
            Assert.Contains("Shop Name: " + ShopName, Shown());
            Type("click Confirm", "press Menu", "click Menu Button - Main Menu", "wait 3");
            File.WriteAllText("/tmp/p4-saved-a.json", saved);
            File.WriteAllText("/tmp/p4-saved-b.json", File.ReadAllText(SaveFile));
            Assert.Equal(saved, File.ReadAllText(SaveFile));
        }
    }
}
