// Stand-in for QFSW.QC.QuantumConsole (Quantum Console, in-game developer console): a component
// that opens and closes (telling its listeners) and runs the [Command] methods typed into it.
// Nothing is drawn; the host types a line with RunLine.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace QFSW.QC
{
    public class QuantumConsole : MonoBehaviour
    {
        public event Action OnActivate;
        public event Action OnDeactivate;

        public bool IsActive { get; private set; }

        public void Activate()
        {
            if (IsActive || !isActiveAndEnabled)
                return;

            IsActive = true;
            OnActivate?.Invoke();
        }

        public void Deactivate()
        {
            if (!IsActive)
                return;

            IsActive = false;
            OnDeactivate?.Invoke();
        }

        private void OnDisable()
        {
            Deactivate();
        }

        /// <summary>
        /// Host hook: as a user opening the console, typing the line (command name, then its
        /// arguments; quotes group words) and closing it. Refused (false) while the console is
        /// disabled or inactive; false also when no command fits the line or the command throws.
        /// A returned value is logged; a returned IEnumerator runs as a coroutine of the console.
        /// </summary>
        public bool RunLine(string line)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("The console is disabled.");
                return false;
            }

            bool wasActive = IsActive;
            Activate();
            try
            {
                return Run(line);
            }
            finally
            {
                if (!wasActive)
                    Deactivate();
            }
        }

        private bool Run(string line)
        {
            if (!CommandTable.TryBind(line, out MethodInfo method, out object[] arguments, out string error))
            {
                Debug.LogWarning(error);
                return false;
            }

            object result;
            try
            {
                result = method.Invoke(null, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError($"Command '{method.Name}' failed: {e.InnerException}");
                return false;
            }

            if (result is IEnumerator routine)
                StartCoroutine(routine);
            else if (result != null && method.ReturnType != typeof(void) && !(result is System.Threading.Tasks.Task))
                Debug.Log(result.ToString());
            return true;
        }
    }
}
