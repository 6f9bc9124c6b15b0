/*
 * Plays a new single-player game from game mode selection into the first save slot, then through
 * the shop configuration steps of name, logo and color, and checks what Persistence holds. A
 * restart keeps the data folder, so the same slot then leads through Save Slot Selection to the
 * store with the saved name. Further checks: a blank name keeps the player on the configuration
 * with a notification, a long name is cut to ShopNameMaxLength.VALUE, and Back on the first step
 * removes slot 0.
 */
using _scripts._by_scene._shop_configuration;
using _scripts._save_system;
using Produktivkeller.SimpleSaveSystem.Core;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests.Menus
{
    /// <summary>A new game: single player, an empty save slot, the shop configuration, then the store.</summary>
    public class NewGameTest : GameTest
    {
        private static bool IsLoaded(string scene) => SceneManager.GetSceneByName(scene).isLoaded;

        /// <summary>
        /// Resolved on each call rather than kept in a field, so after a restart it comes from the
        /// container of the current run.
        /// </summary>
        private static Persistence Persistence() => ProjectContext.Instance.Container.Resolve<Persistence>();

        private void ToShopConfiguration()
        {
            StartAt("Game Mode Selection");
            Type("click Single Player", "wait 1", "click Save Slot 1", "wait 1");
            Assert.True(IsLoaded("Shop Configuration"));
        }

        [Fact]
        public void AConfiguredShopIsSavedAndTheStoreLoads()
        {
            ToShopConfiguration();
            Type("type Shop Name Input Field Corner Shop", "click Continue", "click Logo(Clone)", "click Continue",
                "click Color - Green", "click Continue", "wait 3");

            Assert.True(IsLoaded("Store"));
            Assert.Equal("Corner Shop", Persistence().GetShopName());
            Assert.Equal("clubs", Persistence().GetLogoId());
            Assert.Equal(new Color(0.1f, 0.6f, 0.2f), Persistence().GetColor());

            Restart("Game Mode Selection");
            Type("click Single Player", "wait 1");
            Assert.Contains("Save Slot Selection", Shown());
            Type("click Save Slot 1", "wait 3");
            Assert.True(IsLoaded("Store"));
            Assert.Equal("Corner Shop", Persistence().GetShopName());
        }

        [Fact]
        public void AnEmptyNameIsRefusedAndALongOneIsCut()
        {
            ToShopConfiguration();
            Type("type Shop Name Input Field    ", "click Continue", "click Logo(Clone)", "click Continue",
                "click Color - Green", "click Continue", "wait 1");
            Assert.True(IsLoaded("Shop Configuration"));
            Assert.Contains("notification: Not done yet", Shown());

            Type("click Step - Shop Name", "type Shop Name Input Field A Very Long Shop Name Indeed");
            // The example is cut after twenty characters, "A Very Long Shop Nam", and the next
            // line ties that length to the constant.
            Assert.Equal("A Very Long Shop Nam", Object.FindObjectOfType<ShopNamePreview>().GetValue());
            Assert.Equal(ShopNameMaxLength.VALUE, Object.FindObjectOfType<ShopNamePreview>().GetValue().Length);
        }

        [Fact]
        public void BackOnTheFirstStepDeletesTheSlotAndGoesBackToTheSlots()
        {
            ToShopConfiguration();
            Type("click Back", "wait 1");
            Assert.True(IsLoaded("Save Slot Selection"));
            Assert.False(IsLoaded("Shop Configuration"));
            // Slot index 0 is the slot the test clicked as Save Slot 1.
            Assert.False(ProjectContext.Instance.Container.Resolve<ISaveService>().Exists(0));
        }
    }
}
