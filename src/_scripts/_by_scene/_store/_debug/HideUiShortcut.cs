/*
 * A key press flips a shared static visibility flag and raises a show or hide event. Each
 * HideUiElement subscribes on Start and sets its Canvas enabled state from that flag.
 */
using UnityEngine;

namespace _scripts._by_scene._store._debug
{
    public class HideUiShortcut : MonoBehaviour
    {
        /// <summary>
        /// Static, so every shortcut and element shares one value; elements also read it on Start,
        /// so late ones match the current state.
        /// </summary>
        public static bool Visible = true;
        
        public static event OnHideUi? onHideUi;
        public static event OnShowUi? onShowUi;
        
        [SerializeField]
        private KeyCode keyCode;

        private void Update()
        {
            // GetKeyDown is true only on the frame the key goes down, so holding the key toggles
            // once.
            if (Input.GetKeyDown(keyCode))
            {
                Visible = !Visible;

                if (Visible) onShowUi?.Invoke();
                else onHideUi?.Invoke();
            }
        }
        
        public delegate void OnHideUi();
        
        public delegate void OnShowUi();
    }

    public class HideUiElement : MonoBehaviour
    {
        private void Start()
        {
            HideUiShortcut.onShowUi += OnShowUi;
            HideUiShortcut.onHideUi += OnHideUi;
            UpdateVisibility();
        }

        private void OnDestroy()
        {
            HideUiShortcut.onShowUi -= OnShowUi;
            HideUiShortcut.onHideUi -= OnHideUi;
        }
        
        private void OnShowUi()
        {
            UpdateVisibility();
        }

        private void OnHideUi()
        {
            UpdateVisibility();
        }
        
        private void UpdateVisibility()
        {
            GetComponent<Canvas>().enabled = HideUiShortcut.Visible;
        }
    }
}
