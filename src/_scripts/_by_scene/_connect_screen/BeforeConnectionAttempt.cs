/*
 * Starts a client connection attempt when the confirm action is pressed. This happens only if the
 * serialized flag is set and the element reports itself completely visible; both dependencies
 * arrive by field injection.
 */
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._connect_screen
{
    public class BeforeConnectionAttempt : SimpleUiElement
    {
        [SerializeField]
        private bool connectAsClient;

        [Inject]
        private InputService _inputService;

        [Inject]
        private ConnectionAttempt _connectionAttempt;

        private void Update()
        {
            // Presses are ignored while the element is only partly shown, so no connection starts
            // then.
            if (!IsCompletelyVisible())
            {
                return;
            }

            if (connectAsClient && _inputService.GetButtonDown(RewiredConsts.Action.SetRoomAction))
            {
                _connectionAttempt.TryToConnectAsClient("");
            }
        }
    }
}
