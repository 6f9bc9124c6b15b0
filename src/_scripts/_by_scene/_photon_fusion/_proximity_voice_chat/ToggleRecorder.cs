/*
 * Flips the injected recorder's RecordingEnabled each time the toggle-voice-chat action is
 * pressed. This happens only after FusionCore is initialized and only when the runner is not in
 * single mode; otherwise the press is ignored and the recorder keeps its state.
 */
using _modules._simple_fusion._scripts._core;
using Photon.Voice.Unity;
using Produktivkeller.SimpleInput;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._photon_fusion._proximity_voice_chat
{
    public class ToggleRecorder : MonoBehaviour
    {
        [Inject]
        private Recorder _recorder;

        [Inject]
        private InputService _inputService;

        [Inject]
        private FusionCore _fusionCore;

        private void Update()
        {
            if (!_fusionCore.IsInitialized)
            {
                return;
            }

            if (_fusionCore.NetworkRunner.GameMode == Fusion.GameMode.Single)
            {
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.ToggleVoiceChat))
            {
                _recorder.RecordingEnabled = !_recorder.RecordingEnabled;
            }
        }
    }
}
