/*
 * Spawn settings for spline-following agents: the shortest gap between two spawns, a cap on agents
 * alive at once, a spawn rate per real-life hour and the SplineAgent prefabs. It spawns nothing
 * itself. The values are only returned through getters, and the prefab list comes back by
 * reference.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Spline
{
    public class SplineSpawner : MonoBehaviour
    {
        [SerializeField] private float minimumTimeBetweenTwoSpawns;
        [SerializeField] private int maximumSplineAgentsAtTheSameTime;
        [SerializeField] private float spawnRatePerRealLifeHour;
        [SerializeField] private List<SplineAgent> prefabsForSplineAgents;

        public float GetMinimumTimeBetweenTwoSpawns()
        {
            return minimumTimeBetweenTwoSpawns;
        }

        public int GetMaximumSplineAgentsAtTheSameTime()
        {
            return maximumSplineAgentsAtTheSameTime;
        }

        public float GetSpawnRatePerRealLifeHour()
        {
            return spawnRatePerRealLifeHour;
        }

        public List<SplineAgent> GetPrefabsForSplineAgents()
        {
            return prefabsForSplineAgents;
        }
    }
}
