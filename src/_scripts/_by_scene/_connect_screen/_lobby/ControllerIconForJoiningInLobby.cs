/*
 * Icon that appears only while a joinable lobby row is handed to it, and invokes that row when the
 * Submit action is pressed.
 */
using Produktivkeller.SimpleInput;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._connect_screen._lobby
{
    public class ControllerIconForJoiningInLobby : MonoBehaviour
    {
        [Inject] private InputService _inputService;
        
        private SessionTableRow _sessionTableRow;

        private void Start()
        {
            gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            _sessionTableRow = null;
        }

        private void Update()
        {
            // Each Submit invokes the row at most once, since the reference is cleared right
            // after. Disabling the icon clears it too, so a hidden icon never reacts.
            if (!_sessionTableRow) return;
            
            if (_inputService.GetButtonDown(RewiredConsts.Action.Submit))
            {
                _sessionTableRow.Invoke();
                _sessionTableRow = null;
            }
        }

        public void ShowOrHide(SessionTableRow sessionTableRow)
        {
            _sessionTableRow = sessionTableRow;
            gameObject.SetActive(_sessionTableRow.CanJoin());
        }
    }
}
