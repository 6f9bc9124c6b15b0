using _scripts._by_scene._store._debug;
using QFSW.QC;
using Tayx.Graphy;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._common._debug
{
    /// <summary>
    /// Turns off the console, the Graphy performance overlay and the hide-UI shortcut in player
    /// builds. The editor returns early and keeps them. A build also keeps them when the
    /// environment variable named "Shop Simulator" holds a specific unlock value.
    /// </summary>
    public class DisableDebugFeaturesInBuild : MonoBehaviour
    {
        [Inject] private QuantumConsole _quantumConsole;
        [SerializeField] private GraphyManager graphyManager;
        [SerializeField] private GraphyDebugger graphyDebugger;
        [SerializeField] private HideUiShortcut hideUiShortcut;
        
        private void Start()
        {
            // No need for editor
            if (Application.isEditor)
            {
                return;
            }

            if (System.Environment.GetEnvironmentVariable("Shop Simulator") == "DEBUG_UNLOCK_PLACEHOLDER")
            {
                return;
            }
            
            // The injected console and the three serialized references must all be assigned,
            // because each one is dereferenced here without a check.
            _quantumConsole.enabled = false;
            graphyManager.enabled = false;
            graphyDebugger.enabled = false;
            hideUiShortcut.enabled = false;
        }
    }
}
