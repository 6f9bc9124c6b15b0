/*
 * Networked cashier body. Once WorkerId is known, it instantiates that worker's model under the
 * WorkerVisuals child, starts the sitting animation and applies accent colors and decals. A static
 * All list tracks live instances to report the concurrent worker count. While
 * FollowPositionAndRotation has a target, OnUpdate copies its pose whenever it moves at least 0.01
 * units or turns at least 1 degree.
 */
using System.Collections.Generic;
using System.Linq;
using _scripts._by_scene._common;
using _scripts._by_scene._common._achievements;
using _scripts._by_scene._store._brand;
using _scripts._by_scene._store._common;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using JaldaLor.ShopSimulatorModding.Worker;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._worker
{
    public class WorkerInStore : NetworkBehaviourInStore
    {
        /// <summary>
        /// A NetworkString&lt;_64&gt; holds at most 64 characters; each replicated change runs
        /// OnWorkerIdChanged.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnWorkerIdChanged))] public NetworkString<_64> WorkerId { get; set; }
        [Inject] private DiContainer _diContainer;

        /// <summary>
        /// Shared by all instances; each instance is added once on initialization and removed when
        /// despawned.
        /// </summary>
        public static readonly List<WorkerInStore> All = new();

        private Worker _worker;
        private Transform _transformToFollow;
        private Vector3 _lastSeenPosition;
        private Quaternion _lastSeenRotation;

        protected override void OnInitializeInStore()
        {
            // Also called here because OnWorkerIdChanged returns early until initialized, so an id
            // set before spawn still builds the model.
            OnWorkerIdChanged();
            
            if(All.Contains(this))
            {
                return;
            }
            
            All.Add(this);
            UpdateConcurrentWorkerStat();
        }

        public override void Despawned(NetworkRunner runner, bool hasState)
        {
            if(!All.Contains(this))
            {
                return;
            }

            All.Remove(this);
            UpdateConcurrentWorkerStat();
        }

        protected override void OnUpdate()
        {
            if (!_transformToFollow)
            {
                return;
            }

            // Smaller changes are skipped, so the transform is not rewritten every frame.
            if (Vector3.Distance(_transformToFollow.position, _lastSeenPosition) < 0.01f &&
                Quaternion.Angle(_transformToFollow.rotation, _lastSeenRotation) < 1f)
            {
                return;
            }

            UpdatePositionAndRotation();
        }

        private void UpdatePositionAndRotation()
        {
            _lastSeenPosition = _transformToFollow.position;
            _lastSeenRotation = _transformToFollow.rotation;

            transform.SetPositionAndRotation(_lastSeenPosition, _lastSeenRotation);
        }
        
        private void UpdateConcurrentWorkerStat()
        {
            // Skips destroyed entries and entries without a network Object.
            int count = All.Count(w => w && w.Object);
            StatsUpdater.Instance.TrackDailyConcurrentWorkers(count);
        }

        private void OnWorkerIdChanged()
        {
            // The _worker check keeps the model from being built twice.
            if (!IsInitialized() || string.IsNullOrWhiteSpace(WorkerId.Value) || _worker)
            {
                return;
            }

            var worker = contentProvider.GetWorker(WorkerId.Value);

            _worker = _diContainer.InstantiatePrefabForComponent<Worker>(
                worker, GetComponentInChildren<WorkerVisuals>().transform);

            var workerAnimations = GetComponent<WorkerAnimations>();


            workerAnimations.Apply(_worker.GetComponentsInChildren<Animator>().ToList());
            workerAnimations.StartSitting();
            
            SetUpAccentColorsForContent.SetUp(_worker);
            SetUpDecalsForContent.SetUp(_worker);
        }
        
        public void FollowPositionAndRotation(Transform playerPositionTransform)
        {
            _transformToFollow = playerPositionTransform;
            UpdatePositionAndRotation();
        }

        /// <summary>
        /// Clears the target only if it is the one passed, so a stop call for another transform
        /// leaves the current follow running.
        /// </summary>
        public void StopFollowPositionAndRotation(Transform playerPositionTransform)
        {
            if (_transformToFollow != playerPositionTransform)
            {
                return;
            }

            _transformToFollow = null;
        }
    }
}
