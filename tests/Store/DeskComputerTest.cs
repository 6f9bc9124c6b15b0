/*
 * Checks the store's desk. Looking at its marker and interacting seats the local player, and each
 * app button switches the computer to the matching application id. WorkExit then frees the desk
 * again. The desk is found through its DeskInStore component and checked through the
 * MultiplayerInteractionTarget on the same object.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._computer;
using _scripts._by_scene._store._desk;
using UnityEngine;
using Xunit;

namespace Tests.Store
{
    public class DeskComputerTest : StoreTest
    {
        private static Computer Computer() => Object.FindObjectOfType<Computer>();

        private static MultiplayerInteractionTarget Desk() =>
            Object.FindObjectOfType<DeskInStore>().GetComponent<MultiplayerInteractionTarget>();

        [Fact]
        public void SittingAtTheDeskOpensItsApplicationsUntilThePlayerLeaves()
        {
            EnterStore();
            // The one-second wait lets the seating finish before occupancy is checked.
            Type("look Desk Marker", "press InteractWithComputerPrimary", "wait 1");
            Assert.True(Desk().OccupiedBySelf());

            Type("click Shop App");
            Assert.Equal(ComputerApplicationId.Shop, Computer().ComputerApplicationId);
            Assert.Contains("Shop Category Name: Food", Shown());
            Type("click News App");
            Assert.Equal(ComputerApplicationId.News, Computer().ComputerApplicationId);
            Assert.Contains("News Text:", Shown());
            // The remaining buttons are checked only for the id they select, given as pairs of
            // button name and expected application id.
            foreach (var (button, id) in new[]
                     {
                         ("Invoices App", ComputerApplicationId.Invoices), ("Loans App", ComputerApplicationId.Loan),
                         ("Licenses App", ComputerApplicationId.License), ("Construction App", ComputerApplicationId.Construction),
                         ("Workers App", ComputerApplicationId.Worker), ("Click and Collect App", ComputerApplicationId.ClickAndCollect)
                     })
            {
                Type("click " + button);
                Assert.Equal(id, Computer().ComputerApplicationId);
            }

            Type("press WorkExit", "wait 1");
            // After WorkExit and a second's wait, the desk must no longer count as occupied by
            // this player.
            Assert.False(Desk().OccupiedBySelf());
        }
    }
}
