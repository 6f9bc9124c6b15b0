using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Menu;
using Rewired;
using UnityEngine;

namespace _porting._scripts._controller_disconnect
{
    /// <summary>
    /// Opens the pause menu when Rewired reports a disconnected controller, but only while the
    /// "Store" scene is loaded. The handler is subscribed in Start and removed in OnDestroy, so no
    /// callback outlives the component. The MenuCanvas is searched for again on every disconnect.
    /// </summary>
    public class PauseGameWhenControllerDisconnects : MonoBehaviour
    {
        private MenuCanvas _menuCanvas;
        
        private void Start()
        {
            ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
        }


        private void OnDestroy()
        {
            ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
        }

        private void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
        {
            if (!LoadingScreen.Instance.IsSceneLoaded("Store"))
            {
                return;
            }
            
            _menuCanvas = FindObjectOfType<MenuCanvas>();
            
            // No MenuCanvas is present, so the disconnect is ignored.
            if (_menuCanvas == null)
            {
                return;
            }
            
            _menuCanvas.Show();
        }
    }
}
