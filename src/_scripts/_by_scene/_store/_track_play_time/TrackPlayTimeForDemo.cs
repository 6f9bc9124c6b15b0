/*
 * In demo builds only, starts an endless per-frame coroutine. It adds frame time while neither a
 * common scene element nor character selection is shown, and reports one minute of play to
 * StatsUpdater each time 60 seconds have built up.
 */
using System.Collections;
using _scripts._by_scene._common._achievements;
using _scripts._by_scene._store._common;
using _scripts._tools;
using _scripts._demo;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLogging;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._track_play_time
{
    /// <summary>
    /// Increases the tracked play time by one minute for every minute of active play in the demo.
    /// </summary>
    public class TrackPlayTimeForDemo : MonoBehaviourInStore
    {
        [Inject] private InteractionBlocker _interactionBlocker;
        
        protected override void OnInitializeInStore()
        {
            SLog.Debug($"Initializing {nameof(TrackPlayTimeForDemo)}. \n" +
                               $"IsDemo: [{Demo.IsDemo}]");

            if (!Demo.IsDemo)
            {
                SLog.Warn("Not a demo version, exiting TrackPlayTimeForDemo.");
                return;
            }
            
            StartCoroutine(TrackPlayTimeAndSaveStat());
        }

        private IEnumerator TrackPlayTimeAndSaveStat()
        {
            float accumulatedPlayTime = 0f;
            while (true)
            {
                if (!_interactionBlocker.IsAnyCommonSceneElementVisible() 
                    && !_interactionBlocker.IsCharacterSelectionVisible())
                {
                    // Time spent behind an overlay or character selection does not count.
                    accumulatedPlayTime += Time.deltaTime;
                }

                // If StatsUpdater is missing, time keeps building up and is reported as a single
                // minute once it appears.
                if (accumulatedPlayTime >= 60f && StatsUpdater.Instance)
                {
                    SLog.Debug($"Tracking play time in minutes. \n" +
                                       $"AccumulatedPlayTime: [{accumulatedPlayTime}]");
                    StatsUpdater.Instance.TrackPlayTime(1);
                    // Resetting to zero drops any excess: 60.02 seconds reports one minute and the
                    // 0.02 is lost.
                    accumulatedPlayTime = 0f;
                }

                yield return null;
            }
        }
    }
}
