/*
 * On launch the state authority rebuilds the worker list and clears the details panel's selection;
 * other peers skip both.
 */
namespace _scripts._by_scene._store._computer._worker_application
{
    using UnityEngine;

    public class WorkerApplication : ComputerApplication
    {
        [SerializeField] private WorkerItemDetails workerItemDetails;

        protected override void OnLaunch()
        {
            UpdateShopItems();
        }

        private void UpdateShopItems()
        {
            if (!HasStateAuthority)
                return; // Show only on authority.

            GetComponentInChildren<ContainerForWorkerItems>().Show();
            // Runs after Show, so the panel ends with no selected item.
            workerItemDetails.ResetSelection();
        }
    }
}
