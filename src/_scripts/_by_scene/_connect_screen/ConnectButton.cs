/*
 * Forwards a UI button press to the injected ConnectionAttempt. It starts a client join with the
 * room number entered in the digit selector.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;
using Button = UnityEngine.UI.Button;

namespace _scripts._by_scene._connect_screen
{
    public class ConnectButton : MonoBehaviour
    {
        [Inject] private ConnectionAttempt _connectionAttempt;

        public void Connect()
        {
            _connectionAttempt.TryToConnectAsClient();
        }
    }
}
