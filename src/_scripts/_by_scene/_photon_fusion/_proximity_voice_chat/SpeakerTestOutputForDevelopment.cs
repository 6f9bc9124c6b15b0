/*
 * Plays a looping test clip through the speaker of every voice object this client lacks input
 * authority over. Once a speaker exists, an extra AudioSource is added to it and started. Every
 * frame, its mixer group, volume, mute, pitch, spatial and distance settings are copied from the
 * speaker's AudioSource, so the clip uses the same 3D setup.
 */
using Fusion;
using Photon.Voice.Fusion;
using Unity.VisualScripting;
using UnityEngine;

namespace _scripts._by_scene._photon_fusion._proximity_voice_chat
{
    public class SpeakerTestOutputForDevelopment : NetworkBehaviour
    {
        [Header("Enable this component to get test output when testing locally without other players.")]
        [SerializeField]
        private AudioClip audioClip;

        private AudioSource _originalAudioSource;
        private AudioSource _testAudioSource;
        private VoiceNetworkObject _voiceNetworkObject;

        private void Start()
        {
            _voiceNetworkObject = GetComponent<VoiceNetworkObject>();
        }

        private void Update()
        {
            if (HasInputAuthority)
            {
                return;
            }

            if (!_voiceNetworkObject.SpeakerInUse)
            {
                return;
            }

            // The test source is created once per object; later frames only resync its settings.
            if (!_testAudioSource)
            {
                _testAudioSource = _voiceNetworkObject.SpeakerInUse.AddComponent<AudioSource>();
                _testAudioSource.clip = audioClip;
                _testAudioSource.loop = true;

                _originalAudioSource = _voiceNetworkObject.SpeakerInUse.GetComponent<AudioSource>();
                _testAudioSource.Play();
            }

            // Copied every frame so runtime changes to the original source carry over to the test
            // source.
            _testAudioSource.outputAudioMixerGroup = _originalAudioSource.outputAudioMixerGroup;

            _testAudioSource.volume = _originalAudioSource.volume;
            _testAudioSource.mute = _originalAudioSource.mute;
            _testAudioSource.pitch = _originalAudioSource.pitch;

            _testAudioSource.spatialize = _originalAudioSource.spatialize;
            _testAudioSource.spread = _originalAudioSource.spread;

            _testAudioSource.bypassEffects = _originalAudioSource.bypassEffects;

            _testAudioSource.dopplerLevel = _originalAudioSource.dopplerLevel;
            _testAudioSource.minDistance = _originalAudioSource.minDistance;
            _testAudioSource.maxDistance = _originalAudioSource.maxDistance;
            _testAudioSource.panStereo = _originalAudioSource.panStereo;

            _testAudioSource.rolloffMode = _originalAudioSource.rolloffMode;

            _testAudioSource.spatialBlend = _originalAudioSource.spatialBlend;
        }
    }
}
