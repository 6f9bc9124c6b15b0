/*
 * Fades a looping ambient sound in while the locally controlled player is inside this object's
 * trigger, and fades it out when they leave. OnInitializeInStore silences the sibling AudioSource,
 * routes it to the SFX mixer group and moves the object to the Ignore Raycast layer. The trigger
 * callbacks filter for a Player with input authority and then call OnPlayerEnters or
 * OnPlayerExits. Both share _isLocalPlayerInsideVolume and restart a single fade, using the volume
 * and fade duration from the sibling AmbientAudioLoop.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._clock;
using _scripts._by_scene._store._common;
using Produktivkeller.SimpleCoroutines;
using JaldaLor.ShopSimulatorModding.Audio;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._audio
{
    public class AmbientAudioLoopInStore : MonoBehaviourInStore
    {
        [Inject]
        private SfxAudioMixerGroupProvider _sfxAudioMixerGroupProvider;
        
        private AudioSource _audioSource;
        private AmbientAudioLoop _ambientAudioLoop;
        /// <summary>
        /// Set on enter and cleared on exit. It lets OnTriggerStay start the fade only once when
        /// the player is already inside without a trigger enter having fired.
        /// </summary>
        private bool _isLocalPlayerInsideVolume;
        
        protected override void OnInitializeInStore()
        {
            _audioSource = GetComponent<AudioSource>();
            _ambientAudioLoop = GetComponent<AmbientAudioLoop>();
            
            _audioSource.Stop();
            _audioSource.volume = 0;
            _audioSource.outputAudioMixerGroup = _sfxAudioMixerGroupProvider.GetAudioMixerGroup();
            // Keeps the trigger volume from blocking raycasts.
            gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        }

        private void OnPlayerEnters()
        {
            // Returns when OnInitializeInStore has not run yet, since the AudioSource is only
            // fetched there.
            if (!_audioSource)
            {
                return;
            }

            _isLocalPlayerInsideVolume = true;
            
            if (!_audioSource.isPlaying)
            {
                _audioSource.volume = 0;
                _audioSource.loop = true;
                _audioSource.Play();
            }
            
            // Cancels any running fade-out along with its scheduled Stop. Re-entering mid-fade
            // then fades up from the current volume instead of being cut off.
            StopAllCoroutines();
            StartCoroutine(Coroutines.AsynchronousLerpValue(SetVolume, _audioSource.volume, _ambientAudioLoop.GetVolume(), _ambientAudioLoop.GetFadeDuration(), MappingFunctionType.SmoothStep));
        }

        private void SetVolume(float volume)
        {
            _audioSource.volume = volume;
        }

        private void OnPlayerExits()
        {
            _isLocalPlayerInsideVolume = false;
            StopAllCoroutines();
            // The fade to 0 and the delayed Stop share one duration. With a 2 s duration, for
            // example, the volume reaches 0 and Stop runs at about 2 s.
            StartCoroutine(Coroutines.AsynchronousLerpValue(SetVolume, _audioSource.volume, 0, _ambientAudioLoop.GetFadeDuration(), MappingFunctionType.SmoothStep));
            StartCoroutine(Coroutines.InvokeAction(() =>
            {
                _audioSource.Stop();
            }, _ambientAudioLoop.GetFadeDuration()));
        }
        
        private void OnTriggerEnter(Collider other)
        {
            if (other.attachedRigidbody && other.attachedRigidbody.TryGetComponent(out Player player) && player.HasInputAuthority)
            {
                OnPlayerEnters();
            }
        }
        
        private void OnTriggerStay(Collider other)
        {
            if (_isLocalPlayerInsideVolume)
            {
                return;
            }
            
            if (other.TryGetComponent(out Player player) && player.HasInputAuthority)
            {
                OnPlayerEnters();
            }
        }
        
        private void OnTriggerExit(Collider other)
        {
            if (other.attachedRigidbody && other.attachedRigidbody.TryGetComponent(out Player player) && player.HasInputAuthority)
            {
                OnPlayerExits();
            }
        }
    }
}
