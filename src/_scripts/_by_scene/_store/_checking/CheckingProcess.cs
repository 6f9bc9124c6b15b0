/*
 * Runs once when the store scene starts. It shows the checking canvas, blocks interaction through
 * it and keeps the menu key from opening the menu. It then waits for the scenario object and the
 * loading screen before loading the scenario's content. After a one-second pause it closes the
 * canvas, opens character selection for the local player and starts play-time tracking.
 */
using System.Collections;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._character_selection;
using _scripts._by_scene._store._menu;
using _scripts._by_scene._store._scenario;
using _scripts._tools;
using Produktivkeller.SimpleSaveSystem.Lifecycle;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._checking
{
    public class CheckingProcess : MonoBehaviour
    {
        [Inject] private FusionCore _fusionCore;
        [Inject] private CheckingCanvas _checkingCanvas;
        [Inject] private ContentProvider _contentProvider;
        [Inject] private OpenMenuByKeyWhenAllowed _openMenuByKeyWhenAllowed;
        [Inject] private InteractionBlocker _interactionBlocker;
        [Inject] private PlayerManager _playerManager;
        [Inject] private CharacterSelection _characterSelection;
        [Inject] private TrackPlayTime _trackPlayTime;

        private IEnumerator Start()
        {
            _interactionBlocker.Register(_checkingCanvas);
            _openMenuByKeyWhenAllowed.DoNotOpenMenu();
            _checkingCanvas.ShowImmediate();

            // Without an initialized network core, the coroutine stops here and the canvas stays
            // shown.
            if (!_fusionCore.IsInitialized)
            {
                yield break;
            }

            ShowFeedback("shop.checking.loading-scenario");
            // Both waits poll once per frame and have no timeout.
            while (!ScenarioInStore.Instance)
            {
                yield return null;
            }

            while (!LoadingScreen.Instance.IsHidden())
            {
                yield return null;
            }

            yield return _contentProvider.LoadScenario(ScenarioInStore.Instance.ScenarioId);
            yield return new WaitForSeconds(1);

            _checkingCanvas.Close();

            var player = _playerManager.GetLocalPlayer();
            _characterSelection.Show(player);

            _trackPlayTime.StartTracking();
        }

        private void ShowFeedback(string localizationKey)
        {
            _checkingCanvas.ShowFeedback(localizationKey);
        }

        private void OnDestroy()
        {
            _interactionBlocker?.Unregister(_checkingCanvas);

            // Uses Unity's bool test, which is false once the tracker has been destroyed.
            if (_trackPlayTime)
            {
                _trackPlayTime.EndTracking();
            }
        }
    }
}
