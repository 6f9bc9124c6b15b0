/*
 * Tests bought furniture from box to floor. A plant is placed from its box at spot A and moved to
 * spot B. It stays at B when a move is cancelled, goes back into a box, and is binned for part of
 * its price. A shelf bought with a richer save is placed and moved the same way. Positions are
 * compared on the floor plane only.
 */
using System.Linq;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._delivery._furniture_box;
using _scripts._by_scene._store._money;
using Tests.Store2;
using UnityEngine;
using Xunit;

namespace Tests.Store3
{
    /// <summary>Furniture: placed from its box with the preview, moved in edit mode, put back into its box, binned for a refund.</summary>
    public class FurnitureTest : OfficeTest
    {
        /// <summary>
        /// Returns null once no plant is left, and throws if more than one exists.
        /// </summary>
        private static DecorationInStore Plant() => Object.FindObjectsOfType<DecorationInStore>().SingleOrDefault();

        /// <summary>
        /// Sets both heights to zero, so only the x and z distance counts.
        /// </summary>
        private static float Distance(Vector3 a, Vector3 b) => Vector3.Distance(new Vector3(a.x, 0f, a.z), new Vector3(b.x, 0f, b.z));

        [Fact]
        public void ABoughtPlantIsPlacedMovedReboxedAndBinned()
        {
            EnterStore();
            Type("look Desk Marker", "press InteractWithComputerPrimary", "wait 1", "click Shop App",
                "click Furniture", "click Plant", "click Buy",
                "wait 2", "press WorkExit", "wait 1");
            Assert.Single(Object.FindObjectsOfType<FurnitureBoxInStore>());

            Type("look Box Spawn Marker", "press InteractWithComputerPrimary", "press Toggle_Cash_Register", "look Floor Spot A",
                "press Start_Building_Mode_Confirm", "wait 1");
            Assert.Empty(Object.FindObjectsOfType<FurnitureBoxInStore>());
            // Floor Spot A lies at (1.5, -1.5) on the floor.
            Assert.True(Distance(new Vector3(1.5f, 0f, -1.5f), Plant().transform.position) < 0.1f, "at " + Plant().transform.position);

            // Holding UiInteract for 1.5 seconds starts editing, and UiConfirm drops the plant at
            // spot B, (-1, -2).
            Type("look Decoration(Clone)/Furniture Editing", "hold UiInteract 1.5", "look Floor Spot B", "press UiConfirm", "wait 1");
            Assert.True(Distance(new Vector3(-1f, 0f, -2f), Plant().transform.position) < 0.1f, "at " + Plant().transform.position);

            // UiCancel ends the move with the plant left where it was, at spot B.
            Type("look Decoration(Clone)/Furniture Editing", "hold UiInteract 1.5", "look Floor Spot A", "press UiCancel", "wait 1");
            Assert.True(Distance(new Vector3(-1f, 0f, -2f), Plant().transform.position) < 0.1f, "at " + Plant().transform.position);

            // FurnitureSeize removes the plant and gives back one furniture box.
            Type("look Decoration(Clone)/Furniture Editing", "hold UiInteract 1.5", "press FurnitureSeize", "wait 1");
            Assert.Null(Plant());
            Assert.Single(Object.FindObjectsOfType<FurnitureBoxInStore>());

            int cents = Money.Instance.Cents;
            Type("look Trash Bin(Clone)", "press Throw_Away", "wait 1");
            Assert.Empty(Object.FindObjectsOfType<FurnitureBoxInStore>());
            // Binning the box refunds between 500 and 1650 cents.
            Assert.InRange(Money.Instance.Cents - cents, 500, 1650);
        }

        [Fact]
        public void ABoughtShelfIsPlacedAndMoved()
        {
            // 100000 cents, 1000.00 $, pays for the shelf.
            EnterSavedStore(saved => saved.SetMoneyInCents(100000));
            Type("look Desk Marker", "press InteractWithComputerPrimary", "wait 1", "click Shop App",
                "click Furniture", "click Shelf", "click Buy",
                "wait 2", "press WorkExit", "wait 1",
                "look Box Spawn Marker", "press InteractWithComputerPrimary", "press Toggle_Cash_Register", "look Floor Spot A",
                "press Start_Building_Mode_Confirm", "wait 1");
            Assert.Empty(Object.FindObjectsOfType<FurnitureBoxInStore>());
            // The store already holds other shelves, so the new one is picked out by its position
            // at spot A.
            ShelfInStore shelf = Object.FindObjectsOfType<ShelfInStore>().Single(s => Distance(new Vector3(1.5f, 0f, -1.5f), s.transform.position) < 0.1f);

            Type("look Shelf(Clone)/Furniture Editing", "hold UiInteract 1.5", "look Floor Spot B", "press UiConfirm", "wait 1");
            Assert.True(Distance(new Vector3(-1f, 0f, -2f), shelf.transform.position) < 0.1f, "at " + shelf.transform.position);
            // Also checks that moving the shelf raised no exception.
            Assert.Null(EngineHost.LastException);
        }
    }
}
