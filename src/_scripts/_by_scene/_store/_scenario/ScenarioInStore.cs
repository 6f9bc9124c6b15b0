/*
 * Holds a networked scenario id on a Fusion network object and publishes whichever instance
 * spawned most recently through a static field, overwritten on each Spawned call.
 */
using _scripts._by_scene._scenario_selection;
using Fusion;

namespace _scripts._by_scene._store._scenario
{
    public class ScenarioInStore : NetworkBehaviour
    {
        public static ScenarioInStore Instance;

        [Networked] public ScenarioId ScenarioId { get; set; }

        public override void Spawned()
        {
            Instance = this;
        }
    }
}
