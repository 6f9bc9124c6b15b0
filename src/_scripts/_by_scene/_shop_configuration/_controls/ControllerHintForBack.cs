/*
 * Polls input every frame and sends a UiCancel press to ConfigurationSteps.Back, which steps back,
 * or leaves the scene when on the first step.
 */
using UnityEngine;
using Produktivkeller.SimpleInput;
using Zenject;

namespace _scripts._by_scene._shop_configuration._controls
{
    public class ControllerHintForBack : MonoBehaviour
    {
        [Inject] private InputService _inputService;
        [Inject] private ConfigurationSteps _configurationSteps;

        private void Update()
        {
            if (_inputService.GetButtonDown(RewiredConsts.Action.UiCancel))
            {
                _configurationSteps.Back();

                return;
            }
        }
    }
}
