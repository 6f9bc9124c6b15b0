/*
 * Reads the slot's save file to check autosaving and a load from the slot. SavedData takes the
 * save data out of the file and rounds its floats, so two saves can be compared as text. One test
 * sees a new shop name reach the file only after twenty seconds. The other builds up a store,
 * leaves for the start screen and loads the slot again. It then checks what came back and that a
 * second save matches the first.
 */
using System.IO;
using System.Linq;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._delivery._article_box;
using _scripts._by_scene._store._shelf;
using Newtonsoft.Json.Linq;
using Tests.Store;
using UnityEngine;
using Xunit;

namespace Tests.Store3
{
    /// <summary>The store saves itself; its slot loaded again from the start screen gives back what was saved.</summary>
    public class SaveRoundTripTest : StoreTest
    {
        /// <summary>What Persistence keeps in the slot's file (the save game's play time aside).</summary>
        /// <summary>
        /// What Persistence keeps in the slot's file (the save game's play time aside), its numbers to four
        /// decimals: a rotation read back from its angles may differ in the last bit of a float.
        /// </summary>
        private string SavedData()
        {
            // The "saveData" entry under "data" is a string that holds JSON itself, so it is
            // parsed a second time.
            JToken data = JToken.Parse((string)JObject.Parse(File.ReadAllText(Path.Combine(DataPath, "Save0.json")))["data"]["saveData"]);
            // "$..*" reaches every nested token, and ToList takes the list before any value is
            // changed.
            foreach (JValue number in data.SelectTokens("$..*").OfType<JValue>().Where(v => v.Type == JTokenType.Float).ToList())
                number.Value = System.Math.Round((double)number, 4);
            return data.ToString();
        }

        [Fact]
        public void TheStoreSavesItselfEveryTwentySeconds()
        {
            EnterStore();
            Type("look Desk Marker", "press InteractWithComputerPrimary", "wait 1", "click Store App", "type Store Name Input Field Jolly Grocer");
            // Right after the rename, the file still holds the old name.
            Assert.Contains(ShopName, SavedData());

            // The new name is in the file once the twenty seconds have passed.
            Type("wait 20");
            Assert.Contains("Jolly Grocer", SavedData());
        }

        [Fact]
        public void ASavedStoreLoadsBackEqualFromItsSlot()
        {
            EnterStore();
            // Renames the shop, takes a loan, orders apples and a plant, places the plant and
            // shelves one apple, so each part can be found in the save.
            Type("look Desk Marker", "press InteractWithComputerPrimary", "wait 1", "click Store App", "type Store Name Input Field Jolly Grocer",
                "click Loans App", "press SelectNext", "click Take Loan", "wait 2", "click Shop App", "click Apple", "click Increase Amount", "click Buy",
                "click Furniture", "click Plant", "click Buy",
                "wait 2", "press WorkExit", "wait 1",
                "look Furniture Box(Clone)", "press InteractWithComputerPrimary", "press Toggle_Cash_Register", "look Floor Spot A",
                "press Start_Building_Mode_Confirm", "wait 1",
                "look Article Box(Clone)", "press InteractWithComputerPrimary", "press Interact", "look Shelf Compartment(Clone)", "press Use",
                "press Consignment_Customers", "wait 10");
            Assert.Contains("Order article boxes: <color=red>2</color>/3", Shown());
            Type("press Menu", "click Menu Button - Main Menu", "wait 3");
            Assert.Contains("scenes: Start Screen", Shown());
            // Read after leaving for the start screen, by then with the name, the plant and the
            // loan in the file.
            string saved = SavedData();
            Assert.Contains("Jolly Grocer", saved);
            Assert.Contains("\"plant\"", saved);
            Assert.Contains("\"serializableLoanData\"", saved);

            Restart("Start Screen");
            // Loads save slot 1 from the start screen, the slot SavedData reads as Save0.json.
            Type("press Jump", "wait 1", "click Single Player", "wait 1", "click Save Slot 1", "wait 5", "click Confirm", "wait 1");
            Assert.Contains("Shop Name: Jolly Grocer", Shown());
            // The quest text appears later than the shop name, so the test waits for it.
            WaitFor(() => Shown().Contains("Order article boxes: "));
            Assert.Contains("Order article boxes: <color=red>2</color>/3", Shown());
            Assert.Single(Object.FindObjectsOfType<DecorationInStore>());
            // Both article boxes come back, and the compartment still holds its one apple.
            Assert.Equal(2, Object.FindObjectsOfType<ArticleBoxInStore>().Length);
            Assert.Equal(1, Object.FindObjectOfType<ShelfCompartmentInStore>().ArticleInStoreList.Count);
            Type("press Menu", "click Menu Button - Main Menu", "wait 3");
            // Leaving again must write the same data, so nothing was lost between the load and the
            // save.
            Assert.Equal(saved, SavedData());
        }
    }
}
