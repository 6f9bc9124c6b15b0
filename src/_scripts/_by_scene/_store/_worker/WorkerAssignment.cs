/*
 * Hires and fires cashier workers and charges their daily wages. On initialization, the server
 * rehires saved cashiers, and each coroutine waits up to five seconds for its saved till to become
 * free. Hire records the worker and till in Persistence, spawns a networked WorkerInStore and
 * links it to the till's register interaction target; Fire drops the saved record and despawns the
 * WorkerInStore. While the entry sign is open, OnUpdate records each spawned worker's daily cost
 * once. On EndOfDaySignal the sum is spent, tracked and shown to all players.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._entry_sign;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._statistics;
using _scripts._by_scene._store._time;
using _scripts._save_system;
using Produktivkeller.SimpleLogging;
using JaldaLor.ShopSimulatorModding.Worker;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._worker
{
    public class WorkerAssignment : MonoBehaviourInStore
    {
        [SerializeField] private WorkerInStore workerInStorePrefab;
        [Inject] private Persistence _persistence;
        [Inject] private FusionCore _fusionCore;
        [Inject] private SignalBus _signalBus;
        [Inject] private PlayerManager _playerManager;

        /// <summary>
        /// Workers spawned in this session, keyed by content worker; filled only by Hire and
        /// emptied by Fire.
        /// </summary>
        private Dictionary<Worker, WorkerInStore> _workerInStoreByWorker;
        /// <summary>
        /// Cost of each spawned worker seen while the store was open today; reset at end of day.
        /// </summary>
        private Dictionary<Worker, int> _dailyWorkerCosts;

        protected override void OnInitializeInStore()
        {
            _workerInStoreByWorker = new Dictionary<Worker, WorkerInStore>();
            _dailyWorkerCosts = new Dictionary<Worker, int>();
            // Every instance subscribes to end of day, but only the server rehires from saved
            // data.
            _signalBus.Subscribe<EndOfDaySignal>(OnEndOfDay);
            
            if(!_fusionCore.IsServer)
            {
                return;
            }

            HireCashiersFromPersistence();
        }

        private void HireCashiersFromPersistence()
        {
            foreach (var workerData in _persistence.GetCashiers())
            {
                // Workers whose saved id no longer resolves to content are skipped.
                var worker = contentProvider.GetWorker(workerData.workerId);
                if (worker != null)
                {
                    StartCoroutine(HireCashierWhenCashRegisterIsReady(worker, workerData.furnitureUniqueId));
                }
            }
        }

        private IEnumerator HireCashierWhenCashRegisterIsReady(Worker worker, string furnitureUniqueId)
        {
            // Checks every 0.1 s for at most 5 s, about 50 tries; elapsedTime counts intervals,
            // not measured time.
            const float hireTimeout = 5f;
            const float checkInterval = 0.1f;

            CashRegisterInStore cashRegisterInStore = null;
            var elapsedTime = 0f;

            while (cashRegisterInStore == null && elapsedTime < hireTimeout)
            {
                cashRegisterInStore = FindFreeCashRegister(furnitureUniqueId);
                if (cashRegisterInStore == null)
                {
                    yield return new WaitForSeconds(checkInterval);
                    elapsedTime += checkInterval;
                }
            }

            if (cashRegisterInStore == null)
            {
                SLog.Warn(
                    $@"No free cash register found for worker {worker.GetId()} within {hireTimeout} seconds.");
                FireAndLogAfterHiringIssue(worker);
                yield break;
            }

            // Hire takes the saved till that was found, so other saved tills stay free for their
            // own workers.
            Hire(worker, furnitureUniqueId);
        }

        private void OnEndOfDay()
        {
            // Example: two workers costing 50 and 80 give 130, which is spent once, tracked once
            // and shown to every player.
            var totalCost = _dailyWorkerCosts.Values.Sum();
            // Nothing is charged or shown when no worker was recorded today.
            if (totalCost <= 0)
            {
                return;
            }

            Money.Instance.SpendMoney(totalCost);
            Statistics.Instance.TrackWorkerCosts(totalCost);

            foreach (var player in _playerManager.GetAllPlayers())
            {
                player.GetComponent<PlayerNotificationRPC>().RPC_ShowNotification_PayWorkers(totalCost);
            }

            // A new dictionary starts the next day's count.
            _dailyWorkerCosts = new Dictionary<Worker, int>();
        }

        protected override void OnUpdate()
        {
            if (!EntrySign.Instance.IsCurrentlyOpen())
            {
                return;
            }

            // ContainsKey keeps each worker's cost from being added more than once per day,
            // however long the store stays open.
            foreach (var worker in _workerInStoreByWorker.Keys)
            {
                if (!_dailyWorkerCosts.ContainsKey(worker))
                {
                    _dailyWorkerCosts[worker] = worker.GetCostPerDay();
                }
            }
        }

        public bool CanHireRole(Role role)
        {
            if (role == Role.None)
            {
                return false;
            }

            // Managers need no till; any other role needs a free one.
            if (role == Role.Manager)
            {
                return true;
            }

            return FindFreeCashRegister() != null;
        }

        private void FireAndLogAfterHiringIssue(Worker worker)
        {
            _persistence.Fire(worker);
            SLog.Debug(
                "There was an attempt to hire a worker but as there is no free cash register that is not possible \n[" +
                worker.GetId() + "] has automatically been fired again.");
        }

        /// <summary>
        /// Persistence always fires the worker, but despawning happens only if this component
        /// spawned it.
        /// </summary>
        public void Fire(Worker worker)
        {
            _persistence.Fire(worker);
            if (!_workerInStoreByWorker.ContainsKey(worker))
            {
                return;
            }

            _fusionCore.NetworkRunner.Despawn(_workerInStoreByWorker[worker].Object);
            _workerInStoreByWorker.Remove(worker);
        }

        public void Hire(Worker worker, string furnitureUniqueId = "")
        {
            // The worker's saved record goes through Fire before a till is picked. If no till is
            // free, FireAndLogAfterHiringIssue runs and nothing is spawned.
            _persistence.Fire(worker);

            var cashRegisterInStore = FindFreeCashRegister(furnitureUniqueId);
            if (cashRegisterInStore == null)
            {
                FireAndLogAfterHiringIssue(worker);
                return;
            }

            // Saves the till actually found; with an empty id this is the first free till.
            _persistence.Hire(worker, cashRegisterInStore.uniqueId);

            // An already spawned worker only gets the new till saved, with no second spawn and no
            // reassignment.
            if (_workerInStoreByWorker.ContainsKey(worker))
            {
                return;
            }

            // onBeforeSpawned sets WorkerId before the object exists on the network, so
            // WorkerInStore can build its model when it initializes.
            var workerInStore = _fusionCore.NetworkRunner.Spawn<WorkerInStore>(
                workerInStorePrefab,
                onBeforeSpawned: (_, o) => { o.GetComponent<WorkerInStore>().WorkerId = worker.GetId(); });

            _workerInStoreByWorker[worker] = workerInStore;

            AssignWorkerToCashRegister(cashRegisterInStore, worker);
        }

        private void AssignWorkerToCashRegister(
            CashRegisterInStore cashRegisterInStore,
            Worker worker)
        {
            // The till's RegisterActivity child holds the MultiplayerInteractionTarget that
            // receives the worker.
            cashRegisterInStore.GetComponentInChildren<RegisterActivity>()
                .GetComponent<MultiplayerInteractionTarget>().WorkerInStore =
                _workerInStoreByWorker[worker];

            SLog.Debug(
                "Assigned worker to cash register. \nWorkerId: [" + worker.GetId() + "] \n" +
                $"CashRegisterPosition: [{cashRegisterInStore.transform.position}]");
        }

        /// <summary>
        /// A till counts as free when it is not being edited and its register target is not
        /// occupied. An empty or whitespace id accepts any till; otherwise the unique ids must
        /// match. Returns the first match in CashRegisterInStore.All, or null.
        /// </summary>
        private CashRegisterInStore FindFreeCashRegister(string furnitureUniqueId = "")
        {
            var freeCashRegister = CashRegisterInStore.All.FirstOrDefault(c =>
                !c.IsBeingEdited &&
                !c.GetComponentInChildren<RegisterActivity>()
                    .GetComponent<MultiplayerInteractionTarget>().IsOccupied() &&
                (string.IsNullOrWhiteSpace(furnitureUniqueId) || c.uniqueId == furnitureUniqueId));

            if (freeCashRegister != null)
            {
                SLog.Debug("Found free cash register. \nFreeCashRegisterPosition: [" +
                           (freeCashRegister.transform.position.ToString() ?? "None") + "]");
            }

            return freeCashRegister;
        }
    }
}
