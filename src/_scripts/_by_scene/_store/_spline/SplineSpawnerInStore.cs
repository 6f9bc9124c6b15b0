/*
 * Spawns agents along a spline from a coroutine started at store initialization, reading its
 * limits from the SplineSpawner on the same object. Each pass drops destroyed agents and waits
 * while the minimum interval or the agent cap blocks spawning. Otherwise it spawns once the
 * interval implied by the hourly rate has passed. Spawned agents are tracked in _splineAgents, and
 * their audio is routed to the SFX mixer group.
 */
using System.Collections;
using System.Linq;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._clock;
using Dreamteck.Splines;
using JaldaLor.ShopSimulatorModding.Spline;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace _scripts._by_scene._store._spline
{
    public class SplineSpawnerInStore : MonoBehaviourInStore
    {
        [Inject] private DiContainer _diContainer;
        [Inject] private SfxAudioMixerGroupProvider _sfxAudioMixerGroupProvider;

        private SplineComputer _splineComputer;
        private SplineSpawner _splineSpawner;
        private SplineAgent _lastSelectedSplineAgentPrefab;
        private float _lastSpawnTime;
        private System.Collections.Generic.List<SplineAgent> _splineAgents;

        protected override void OnInitializeInStore()
        {
            _splineAgents = new System.Collections.Generic.List<SplineAgent>();
            _splineSpawner = GetComponent<SplineSpawner>();
            _splineComputer = GetComponent<SplineComputer>();
            StartCoroutine(SpawnOverTime());
        }

        private IEnumerator SpawnOverTime()
        {
            while (true)
            {
                // Destroyed agents compare as false in Unity, so this filter removes them before
                // the cap is checked.
                _splineAgents = _splineAgents.Where(s => s).ToList();
                if (Time.time < _lastSpawnTime + _splineSpawner.GetMinimumTimeBetweenTwoSpawns())
                {
                    yield return new WaitForSeconds(0.1f);
                    continue;
                }

                if (_splineAgents.Count >= _splineSpawner.GetMaximumSplineAgentsAtTheSameTime())
                {
                    yield return new WaitForSeconds(0.1f);
                    continue;
                }

                // Example: 360 per hour is 0.1 per second, so a spawn needs more than 10 s since
                // the last one. A rate of 0 gives an infinite interval, so no agent spawns.
                var agentsPerSeconds = _splineSpawner.GetSpawnRatePerRealLifeHour() / 3600f;
                if (Time.time > _lastSpawnTime + 1f / agentsPerSeconds)
                {
                    SpawnAgent();
                }

                // Waits one frame, so the rate check repeats every frame once the other limits
                // allow it.
                yield return null;
            }
        }

        private void SpawnAgent()
        {
            var prefab = SelectRandomSplineAgentPrefab();
            // Created through the container under this transform, then bound to this object's
            // spline and started on it.
            var agent = _diContainer.InstantiatePrefabForComponent<SplineAgent>(prefab, transform);
            agent.transform.position = new Vector3(0, -100, 0); // workaround to to move placement system to floor
            _splineAgents.Add(agent);
            _lastSpawnTime = Time.time;
            agent.Follow(_splineComputer);

            foreach (var audioSource in agent.GetComponentsInChildren<AudioSource>())
            {
                audioSource.outputAudioMixerGroup = _sfxAudioMixerGroupProvider.GetAudioMixerGroup();
                audioSource.Play();
            }
        }

        private SplineAgent SelectRandomSplineAgentPrefab()
        {
            // Skips prefab entries that are null or destroyed.
            var prefabs = _splineSpawner.GetPrefabsForSplineAgents().Where(p => p && p.gameObject).ToList();
            if (prefabs.Count == 0)
                return null;

            if (prefabs.Count == 1)
                return prefabs[0];

            SplineAgent selected = null;
            // Draws again while the pick equals _lastSelectedSplineAgentPrefab; the starting null
            // guarantees at least one draw.
            while (selected == _lastSelectedSplineAgentPrefab)
                selected = prefabs[Random.Range(0, prefabs.Count)];

            return selected;
        }
    }
}
