/*
 * Adds a ClockInStore to each active Clock in the loaded scenes; every call adds another one, so
 * each clock should be set up only once.
 */
using _scripts._by_scene._store._time;
using Fusion;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleLogging;
using JaldaLor.ShopSimulatorModding.Clock;
using Unity.VisualScripting;
using UnityEngine;

namespace _scripts._by_scene._store._clock;

public abstract class SetUpClockForContent
{
    public static void ApplyOnFindObjectOfType()
    {
        foreach (var clock in UnityEngine.Object.FindObjectsOfType<Clock>())
        {
            clock.AddComponent<ClockInStore>();
        }
    }
}
