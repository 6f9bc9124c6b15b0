/*
 * Switches ControllerMaps into debug-console mode while the Quantum Console is open and back when
 * it closes.
 */
using QFSW.QC;
using UnityEngine;
using Zenject;

namespace _scripts._input
{
    public class DisableInputWhenDebugging : MonoBehaviour
    {
        [Inject] private ControllerMaps _controllerMaps;

        private QuantumConsole _quantumConsole;

        private void Start()
        {
            // Expects a QuantumConsole on the same GameObject; without one GetComponent returns
            // null and the subscriptions below throw.
            _quantumConsole = GetComponent<QuantumConsole>();
            _quantumConsole.OnActivate += OnActivate;
            _quantumConsole.OnDeactivate += OnDeactivate;
        }

        private void OnDeactivate()
        {
            _controllerMaps.LeaveDebugConsoleMode();
        }

        private void OnActivate()
        {
            _controllerMaps.SwitchToDebugConsoleMode();
        }
    }
}
