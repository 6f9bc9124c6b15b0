using _modules._simple_fusion._scripts._core;
using Produktivkeller.SimpleUiKit.Core.Menu;
using Produktivkeller.SimpleUiKit.Core.Notifications;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._common._menu
{
    /// <summary>
    /// Menu action that shuts down the Fusion network session and closes the menu. It needs a
    /// FusionCore in the scene. Without one, it returns before clearing notifications, so the menu
    /// stays open.
    /// </summary>
    public class ToMainMenuAction : MonoBehaviour, IMenuAction
    {
        [Inject] private MenuCanvas _menuCanvas;
        [Inject] private Notifications _notifications;
        
        public void Execute()
        {
            var fusionCore = FindObjectOfType<FusionCore>();
            if (!fusionCore)
            {
                return;
            }
            
            _notifications.ClearAllNotifications();
            fusionCore.Shutdown();
            _menuCanvas.Close();
        }
    }
}
