/*
 * Sets the scale of the credit card's first child collider to five times normal while the Steam
 * controller is the input type, and to normal otherwise.
 */
using _scripts._by_scene._store._common;
using Produktivkeller.SimpleInput;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._customer
{
    public class CreditCardInStore : MonoBehaviourInStore, IAdaptToDifferentInputTypes
    {
        [Inject]
        private InputService _inputService;

        protected override void OnInitializeInStore()
        { 
            // Applies the current input type at startup; later switches arrive through
            // OnInputTypeChanged.
            OnInputTypeChanged(_inputService.LastUsedInputType); 
        }

        public void OnInputTypeChanged(InputType inputType)
        {
            // The scale is set outright, not multiplied, so repeated calls don't compound.
            GetComponentInChildren<Collider>().transform.localScale = inputType ==
                InputType.ControllerSteam
                    ? Vector3.one * 5
                    : Vector3.one;
        }
    }
}
