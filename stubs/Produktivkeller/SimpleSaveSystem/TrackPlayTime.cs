// Stand-in for Produktivkeller.SimpleSaveSystem (outside toolkit): adds the time played between StartTracking
// and EndTracking to the current save game.
using Produktivkeller.SimpleSaveSystem.Core;
using UnityEngine;
using Zenject;

namespace Produktivkeller.SimpleSaveSystem.Lifecycle
{
    public class TrackPlayTime : MonoBehaviour
    {
        private const string PlayTimeKey = "play-time-in-seconds";

        [Inject] private ISaveService _saveService;

        private float? _startTime;

        public void StartTracking()
        {
            _startTime = Time.realtimeSinceStartup;
        }

        public void EndTracking()
        {
            if (_startTime == null || !_saveService.SaveGameLoaded()) return;

            var saveGame = _saveService.GetSaveGame();
            saveGame.Set(PlayTimeKey, saveGame.Get<float>(PlayTimeKey) + Time.realtimeSinceStartup - _startTime.Value);
            _startTime = null;
        }
    }
}
