/*
 * Saves the game through Persistence, on the server only. A save happens every saveInterval
 * real-time seconds, on each DayChangedSignal, on application pause, on quit and when this
 * component is destroyed. OnInitializeInStore records server status, and only on the server does
 * it subscribe and start the save loop; on clients every handler returns early. The _isQuitting
 * flag, set in OnApplicationQuit, keeps the later pause and destroy handlers from saving a second
 * time.
 */
using System.Collections;
using _modules._simple_fusion._scripts._core;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._time;
using _scripts._save_system;
using Produktivkeller.SimpleLogging;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._auto_save
{
    public class AutoSave : MonoBehaviourInStore
    {
        [Header("Auto Save Settings")]
        [Tooltip("Interval in seconds between each automatic save.")]
        [SerializeField]
        private float saveInterval = 20f;
        
        [Inject]
        private Persistence _persistence;
        
        [Inject]
        private FusionCore _fusionCore;
        
        [Inject]
        private SignalBus _signalBus;
        
        /// <summary>
        /// Stays false on clients, because the early return in OnInitializeInStore skips the
        /// assignment.
        /// </summary>
        private bool _isServer;
        private bool _isQuitting;

        protected override void OnInitializeInStore()
        {
            if (!_fusionCore.IsServer)
            {
                return;
            }
         
            _isServer = _fusionCore.IsServer;
            _signalBus.Subscribe<DayChangedSignal>(OnDayChanged);
            StartCoroutine(AutoSaveCoroutine());
        }

        private void OnDayChanged()
        {
            if (!_fusionCore.IsServer)
            {
                return;
            }
            
            _persistence.Save();
        }
        
        private IEnumerator AutoSaveCoroutine()
        {
            while (true)
            {
                SLog.Debug($"Saving as part of the coroutine for saving every [{saveInterval}] seconds.");
                _persistence.Save();
                // Saves first and then waits, so with the default 20 s the saves fall at 0, 20 and
                // 40 s. Real-time waiting keeps running even when Time.timeScale is 0.
                yield return new WaitForSecondsRealtime(saveInterval);
            }
        }

        private void OnDestroy()
        {
            if (!_isServer)
            {
                return;
            }
            
            if (_isQuitting)
            {
                return;
            }
            
            SLog.Debug($"Saving on destroy.");
            _persistence.Save();
        }

        private void OnApplicationQuit()
        {
            _isQuitting = true;
            
            if (!_isServer)
            {
                return;
            }
            
            SLog.Debug($"Saving on application quit.");
            _persistence.Save();
        }

        /// <summary>
        /// Runs on both pause and resume, so each transition triggers a save.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if (!_isServer)
            {
                return;
            }
            
            if (_isQuitting)
            {
                return;
            }
            
            SLog.Debug($"Saving on application pause.");
            _persistence.Save();
        }
    }
}
