/*
 * Sets the volume and audio settings of a player's voice speaker. Each frame after the speaker
 * exists, it casts a ray from the speaker to the local camera against the "Sound Occlusion" layer
 * and sums the occlusion strengths it hits. It then eases the audio source volume toward one minus
 * that sum, scaled by a per-player local modifier. Announcements ignore occlusion and switch the
 * source to non-spatial, reverb-bypassing output on a separate mixer group.
 */
using Fusion;
using Photon.Voice.Fusion;
using Photon.Voice.Unity;
using Produktivkeller.SimpleTools.Raycaster;
using JaldaLor.ShopSimulatorModding.Proximity_Voice_Chat;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;


namespace _scripts._by_scene._photon_fusion._proximity_voice_chat
{
    public class ConfigureSpeakerForProximityVoiceChat : NetworkBehaviour
    {
        [SerializeField] [Tooltip("This is the maximum occlusion that can occur. A value of 1 " +
            "means that the player will be muted when sound occlusion elements sum up to an occlusion strength of 1. " +
            "Reduce this if you want to make sure that a player can be heard even if strong sound " +
            "occlusion elements are in the way.")] 
        [Range(0, 1)] 
        float maximumOcclusion;
        
        /// <summary>
        /// Multiplied by Time.deltaTime to form the Lerp factor; higher values reach the target
        /// volume faster.
        /// </summary>
        [SerializeField] float volumeChangeSpeedOnSoundOcclusion;
        
        [SerializeField] PlayerProximityVoiceChat playerProximityVoiceChat;
        [SerializeField] AudioMixerGroup audioMixerGroupDefault;
        [SerializeField] AudioMixerGroup audioMixerGroupForAnnouncements;
        [Inject] RaycasterCamera _raycasterCamera;
        [Inject] Recorder _recorder;
        AudioSource _audioSource;
        VoiceNetworkObject _voiceNetworkObject;
        /// <summary>
        /// Fixed at 100 entries; RaycastNonAlloc drops any hits beyond that.
        /// </summary>
        RaycastHit[] _raycastHits;

        float _localVolumeModifier = 1;

        void Start()
        {
            _raycastHits = new RaycastHit[100];
            _voiceNetworkObject = GetComponent<VoiceNetworkObject>();
        }

        void Update()
        {
            // The speaker may not exist yet. The audio source is looked up and configured once, on
            // the first frame the speaker does exist.
            if (!_voiceNetworkObject.SpeakerInUse)
                return;
            
            if (!_audioSource)
            {
                _audioSource = _voiceNetworkObject.SpeakerInUse.GetComponent<AudioSource>();
                ConfigureAudioSourceForCurrentSpeakMode();
            }
            
            UpdateVolumeWithSoundOcclusion();
        }

        void UpdateVolumeWithSoundOcclusion()
        {
            Vector3 playerPosition = _voiceNetworkObject.SpeakerInUse.transform.position;
            Vector3 cameraPosition = _raycasterCamera.transform.position;
            int hitAmount = Physics.RaycastNonAlloc(new Ray(playerPosition, cameraPosition - playerPosition), 
                _raycastHits, Vector3.Distance(cameraPosition, playerPosition), LayerMask.GetMask("Sound Occlusion"));

            float overallOcclusionStrength = 0;
            for (int i = 0; i < hitAmount; i++)
            {
                if (_raycastHits[i].collider.gameObject.TryGetComponent(out SoundOcclusion soundOcclusion))
                    overallOcclusionStrength += soundOcclusion.GetOcclusionStrength();
            }

            // Example: hits of 0.3 and 0.5 sum to 0.8. With maximumOcclusion 0.6 the target volume
            // is 0.4, and a local modifier of 0.5 lowers it to 0.2.
            overallOcclusionStrength = Mathf.Clamp(overallOcclusionStrength, 0, maximumOcclusion);
            var newVolume = 1 - overallOcclusionStrength;
            if (playerProximityVoiceChat.IsMakingAnnouncement)
                newVolume = 1;
            newVolume *= _localVolumeModifier;
            
            // Lerp closes a fraction of the gap each frame; a speed of 5 at 0.02 s frames moves
            // 10% of the way toward the target.
            _audioSource.volume = Mathf.Lerp(_audioSource.volume, newVolume, 
                volumeChangeSpeedOnSoundOcclusion * Time.deltaTime);
        }

        public void OnIsMakingAnnouncementChanged()
        {
            // Echo mode is turned on only on the announcing player's own client, so they hear
            // their own announcement; other clients leave it off.
            _recorder.DebugEchoMode = HasInputAuthority && playerProximityVoiceChat.IsMakingAnnouncement;
            ConfigureAudioSourceForCurrentSpeakMode();
        }

        void ConfigureAudioSourceForCurrentSpeakMode()
        {
            // Does nothing before the speaker exists; Update calls this once the source is found.
            if (!_audioSource)
                return;
            
            _audioSource.minDistance = 3;
            _audioSource.maxDistance = 100;
            _audioSource.bypassReverbZones = playerProximityVoiceChat.IsMakingAnnouncement;
            _audioSource.spatialBlend = playerProximityVoiceChat.IsMakingAnnouncement ? 0 : 0.6f;
            _audioSource.outputAudioMixerGroup =
                playerProximityVoiceChat.IsMakingAnnouncement ? audioMixerGroupForAnnouncements : audioMixerGroupDefault;
        }
        
        public void SetLocalVolumeModifier(float localVolumeModifier)
        {
            _localVolumeModifier = localVolumeModifier;
        }
        
        public float GetLocalVolumeModifier()
        {
            return _localVolumeModifier;
        }
    }
}
