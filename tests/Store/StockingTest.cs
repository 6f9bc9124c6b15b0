/*
 * Checks moving articles between an opened apple box and a shelf compartment with Use and Special.
 * It also checks which article ids the compartment accepts before and after it is full.
 */
using _scripts._by_scene._store._shelf;
using UnityEngine;
using Xunit;

namespace Tests.Store
{
    public class StockingTest : StoreTest
    {
        private static ShelfCompartmentInStore Compartment() => Object.FindObjectOfType<ShelfCompartmentInStore>();

        /// <summary>Buys a box of apples at the desk, carries it from the delivery spot, opens it and faces the shelf.</summary>
        private void CarryOpenAppleBoxToTheShelf()
        {
            BuyABoxOfApples();
            Type("look Box Spawn Marker", "press InteractWithComputerPrimary", "press Interact", "look Shelf Compartment(Clone)");
        }

        [Fact]
        public void ArticlesGoFromTheBoxIntoTheShelfAndBack()
        {
            EnterStore();
            CarryOpenAppleBoxToTheShelf();

            // Two presses of Use put in two apples, and Special takes one back, as the label
            // counts show.
            Type("press Use", "press Use");
            Assert.Contains("Price Label Article: 2x\nApple", Shown());
            Type("press Special");
            Assert.Contains("Price Label Article: 1x\nApple", Shown());
        }

        [Fact]
        public void ACompartmentRefusesAnotherShelfTypeAnotherArticleAndArticlesBeyondItsSockets()
        {
            EnterStore();
            CarryOpenAppleBoxToTheShelf();
            // With no apple placed yet, the compartment answers false for ice-cream and true for
            // cereal.
            Assert.False(Compartment().ArticleCanBePutIntoShelf("ice-cream"));
            Assert.True(Compartment().ArticleCanBePutIntoShelf("cereal"));

            // Seven presses leave the label at 6x, so the seventh apple does not fit.
            for (int i = 0; i < 7; i++) Type("press Use");

            Assert.Contains("Price Label Article: 6x", Shown());
            // Once full, the compartment takes neither more apples nor another article such as
            // cereal.
            Assert.False(Compartment().ArticleCanBePutIntoShelf("apple"));
            Assert.False(Compartment().ArticleCanBePutIntoShelf("cereal"));
        }
    }
}
