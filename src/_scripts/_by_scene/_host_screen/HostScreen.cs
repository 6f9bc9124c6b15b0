/*
 * Starts hosting from the host screen. While the injected menu canvas is hidden, the confirm
 * action calls HostGame, which reads the chosen maximum from MaximumPlayerCount and passes it to
 * ConnectionAttempt.TryToHostGame.
 */
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Menu;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._host_screen
{
    public class HostScreen : MonoBehaviour
    {
        [Inject]
        private MaximumPlayerCount _maximumPlayerCount;

        [Inject]
        private InputService _inputService;

        [Inject]
        private _scripts._by_scene._connect_screen.ConnectionAttempt _connectionAttempt;

        [Inject]
        private MenuCanvas _menuCanvas;
        
        /// <summary>
        /// Set on the first HostGame call and never reset here, so repeated presses or calls
        /// neither start a second host attempt nor replay the sound.
        /// </summary>
        private bool _isHostingGame;

        private void Update()
        {
            if (!_menuCanvas.IsHidden())
            {
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.SetRoomAction))
            {
                HostGame();
            }
        }

        public void HostGame()
        {
            if (_isHostingGame)
            {
                return;
            }

            _isHostingGame = true;

            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Host Screen/Host Game");

            int maximumPlayerCount = _maximumPlayerCount.GetValue();
            _connectionAttempt.TryToHostGame(maximumPlayerCount);
        }
    }
}
