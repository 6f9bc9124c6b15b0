/*
 * Adds a SplineSpawnerInStore to each SplineSpawner that FindObjectsOfType returns. That component
 * starts spawning agents along the spline on its object once its store initialization runs.
 */
using Dreamteck.Splines;
using JaldaLor.ShopSimulatorModding.Spline;
using Unity.VisualScripting;
using UnityEngine;

namespace _scripts._by_scene._store._spline
{
    public abstract class SetUpSplineSpawnerForContent
    {
        public static void ApplyOnFindObjectOfType()
        {
            var splineSpawnersInScene = Object.FindObjectsOfType<SplineSpawner>();
            foreach (var splineSpawner in splineSpawnersInScene)
            {
                splineSpawner.AddComponent<SplineSpawnerInStore>();
            }
        }
    }
}
