/*
 * On store initialization, instantiates the staff chair prefab from contentProvider as a child
 * through Zenject and adds a multiplayer interaction outline to this object.
 */
using _scripts._by_scene._store._common;
using Fusion;
using Zenject;

namespace _scripts._by_scene._store._staff_chair
{
    public class StaffChairInStore : NetworkBehaviourInStore
    {
        [Inject] private DiContainer _diContainer;

        protected override void OnInitializeInStore()
        {
            _diContainer.InstantiatePrefab(contentProvider.GetStaffChair(), transform);
            OutlineAdder.AddOutlineForMultiplayerInteractionTarget(gameObject);
        }
    }
}
