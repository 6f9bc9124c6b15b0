/*
 * Polls input every frame and sends a UiContinue press to ConfigurationSteps.Continue, which
 * advances a step or finishes the configuration on the last one.
 */
using UnityEngine;
using Produktivkeller.SimpleInput;
using Zenject;

namespace _scripts._by_scene._shop_configuration._controls
{
    public class ControllerHintForContinue : MonoBehaviour
    {
        [Inject] private InputService _inputService;
        [Inject] private ConfigurationSteps _configurationSteps;

        private void Update()
        {
            if (_inputService.GetButtonDown(RewiredConsts.Action.UiContinue))
            {
                _configurationSteps.Continue();

                return;
            }
        }
    }
}
