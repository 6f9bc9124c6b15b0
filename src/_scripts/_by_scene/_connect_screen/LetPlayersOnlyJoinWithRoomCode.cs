/*
 * Checkbox whose state ConnectionAttempt passes to the launcher when hosting. It starts unchecked,
 * flips through Toggle or the Submit action, and shows its check icon only while checked.
 */
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Menu;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._connect_screen
{
    public class LetPlayersOnlyJoinWithRoomCode : MonoBehaviour
    {
        [SerializeField] private Image checkIcon;

        [Inject] private InputService _inputService;
        [Inject] private MenuCanvas _menuCanvas;

        private bool _checked;

        void Start()
        {
            UpdateCheckIcon();
        }

        void Update()
        {
            // Submit toggles only while the menu canvas is hidden, so confirming inside that menu
            // leaves the box alone.
            if (!_menuCanvas.IsHidden()) return;

            if (_inputService.GetButtonDown(RewiredConsts.Action.Submit))
                Toggle();
        }

        public void Toggle()
        {
            _checked = !_checked;
            UpdateCheckIcon();
        }

        private void UpdateCheckIcon()
        {
            checkIcon.gameObject.SetActive(_checked);
        }

        public bool IsChecked()
        {
            return _checked;
        }
    }
}
