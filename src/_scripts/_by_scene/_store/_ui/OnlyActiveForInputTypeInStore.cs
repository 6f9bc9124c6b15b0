/*
 * Keeps its GameObject active only while the last used input type equals inputType. The state is
 * set once on store initialization from InputService, then again on each OnInputTypeChanged.
 */
using _scripts._by_scene._store._common;
using Produktivkeller.SimpleInput;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._ui
{
    public class OnlyActiveForInputTypeInStore : MonoBehaviourInStore, IAdaptToDifferentInputTypes
    {
        [Inject] private InputService _inputService;
        public InputType inputType;

        public void OnInputTypeChanged(InputType newInputType)
        {
            // SetActive is called only when the state actually differs, so repeated notices of the
            // same type change nothing.
            if (inputType == newInputType && !gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                return;
            }

            if (inputType != newInputType && gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        protected override void OnInitializeInStore()
        {
            OnInputTypeChanged(_inputService.LastUsedInputType);
        }
    }
}
