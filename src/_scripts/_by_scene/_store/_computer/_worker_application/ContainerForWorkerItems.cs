/*
 * Fills the worker application's list with one networked WorkerItem per worker, and turns two
 * inputs into select previous and select next requests for the details panel.
 */
using _modules._simple_fusion._scripts._core;
using ModestTree;
using Produktivkeller.SimpleCodePatterns.Extensions;
using JaldaLor.ShopSimulatorModding.Worker;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._computer._worker_application
{
    public class ContainerForWorkerItems : _scripts._by_scene._store._computer._common.ContainerForItems
    {
        [SerializeField] private WorkerItemDetails workerItemDetails;

        [Inject] private _scripts._by_scene._store._article.ContentProvider _contentProvider;
        [Inject] private _scripts._save_system.Persistence _persistence;

        public void Show()
        {
            // Only the state authority clears and spawns the entries.
            if (!HasStateAuthority)
                return;

            ClearEntries();

            _contentProvider.GetAllWorkers().ForEach(a =>
            {
                // The properties are set in onBeforeSpawned, before the object is spawned, so its
                // first networked state already holds the container, worker id and saved role.
                var workerItem = Runner.Spawn(itemPrefab, onBeforeSpawned: (_, o) =>
                {
                    o.GetComponent<WorkerItem>().ContainerForWorkerItems = this;
                    o.GetComponent<WorkerItem>().WorkerId = a.GetId();
                    o.GetComponent<WorkerItem>().Role = _persistence.GetRole(a.GetId());
                });

                AddItem(workerItem.GetComponent<WorkerItem>());
            });
        }

        protected override void EvaluateInput()
        {
            // Both requests go through the local player's PlayerShopRPC component with this
            // container and the details panel.
            if (InputService.GetButtonDown(63))
                FusionCore.LocalPlayer.GetComponent<_modules._simple_fusion._scripts._player.PlayerShopRPC>().RPC_SelectPrevious(this, workerItemDetails);

            if (InputService.GetButtonDown(64))
                FusionCore.LocalPlayer.GetComponent<_modules._simple_fusion._scripts._player.PlayerShopRPC>().RPC_SelectNext(this, workerItemDetails);
        }
    }
}
