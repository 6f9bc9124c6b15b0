/*
 * Starts with the Photon Fusion scene and scenario selection loaded together, since no code loads
 * the latter. It waits for the built-in scenario card, picks it, and checks that shop
 * configuration loads and that Persistence stores the scenario id and the built-in content source.
 */
using _scripts._by_scene._scenario_selection;
using _scripts._save_system;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests.Menus
{
    /// <summary>The scenario selection, which no code loads: started at it, as the editor can.</summary>
    public class ScenarioSelectionTest : GameTest
    {
        [Fact]
        public void TheBuiltInScenarioIsListedAndPickingItGoesToTheShopConfiguration()
        {
            StartAt("Photon Fusion", "Scenario Selection");
            // Polled with WaitFor because the card list appears after awaited work rather than
            // after a fixed time.
            WaitFor(() => Shown().Contains("Scenario Name: Small Supermarket"));
            Assert.Contains("Scenario Name: Small Supermarket", Shown());

            Type("click Scenario Card(Clone)", "wait 1");
            Assert.True(SceneManager.GetSceneByName("Shop Configuration").isLoaded);
            var persistence = ProjectContext.Instance.Container.Resolve<Persistence>();
            Assert.Equal("realistic-supermarket", persistence.GetScenarioId());
            Assert.Equal(ContentSource.BuiltIn, persistence.GetContentSource());
        }
    }
}
