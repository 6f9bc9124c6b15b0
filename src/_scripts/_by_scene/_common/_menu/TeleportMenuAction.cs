using _modules._simple_fusion._scripts._player;
using Produktivkeller.SimpleUiKit.Core.Menu;
using Produktivkeller.SimpleUiKit.Core.Notifications;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._common._menu
{
    /// <summary>
    /// Menu action that clears notifications and closes the menu, then asks the local player's
    /// teleport component to run its teleport RPC. It does nothing further if no PlayerManager,
    /// local player or teleport component is found.
    /// </summary>
    public class TeleportMenuAction : MonoBehaviour, IMenuAction
    {
        [Inject] private MenuCanvas _menuCanvas;
        [Inject] private Notifications _notifications;
        
        public void Execute()
        {
            // The menu is closed before the player lookup, so it closes even when the teleport
            // cannot be sent.
            _notifications.ClearAllNotifications();
            _menuCanvas.Close();
            
            var playerManager = FindObjectOfType<PlayerManager>();
            if (!playerManager)
            {
                return;
            }
            
            playerManager.GetLocalPlayer()?.GetComponent<PlayerTeleportRPC>()?.RPC_Teleport();
        }
    }
}
