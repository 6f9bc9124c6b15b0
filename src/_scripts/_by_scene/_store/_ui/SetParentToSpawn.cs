/*
 * On store initialization, moves this networked object under the SpawnNetworkedUiElements
 * transform; false keeps its local position, rotation and scale instead of its world pose.
 */
using _scripts._by_scene._store._common;
using Zenject;

namespace _scripts._by_scene._store._ui
{
    public class SetParentToSpawn : NetworkBehaviourInStore
    {
        [Inject] private SpawnNetworkedUiElements _spawnNetworkedUiElements;

        protected override void OnInitializeInStore()
        {
            transform.SetParent(_spawnNetworkedUiElements.transform, false);
        }
    }
}
