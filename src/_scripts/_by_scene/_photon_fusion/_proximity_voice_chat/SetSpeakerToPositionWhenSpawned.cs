/*
 * Polls each frame until the voice object reports a speaker in use. It then sets that speaker's
 * local position to 1.5 units up and disables itself, so the placement happens once.
 */
using Fusion;
using Photon.Voice.Fusion;
using UnityEngine;

namespace _scripts._by_scene._photon_fusion._proximity_voice_chat
{
    public class SetSpeakerToPositionWhenSpawned : NetworkBehaviour
    {
        private VoiceNetworkObject _voiceNetworkObject;

        private void Start()
        {
            _voiceNetworkObject = GetComponent<VoiceNetworkObject>();
        }

        private void Update()
        {
            if (!_voiceNetworkObject.SpeakerInUse)
            {
                return;
            }

            _voiceNetworkObject.SpeakerInUse.transform.localPosition = Vector3.up * 1.5f;
            enabled = false;
        }
    }
}
