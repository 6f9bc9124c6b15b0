/*
 * Fades out this GameObject's audio whenever the loading screen starts loading. Start caches an
 * optional SoundEmitter and CrossFadeSoundEmitter and subscribes to LoadingHasStarted; the handler
 * acts on whichever of the two exist, and OnDestroy removes the subscription.
 */
using Produktivkeller.SimpleAudioSolution.Emitter;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using UnityEngine;

namespace _scripts._sound
{
    public class FadeOutVolumeInLoadingScreen : MonoBehaviour
    {
        private SoundEmitter _soundEmitter;
        private CrossFadeSoundEmitter _crossFadeSoundEmitter;

        private void Start()
        {
            _soundEmitter = GetComponent<SoundEmitter>();
            _crossFadeSoundEmitter = GetComponent<CrossFadeSoundEmitter>();
            
            LoadingScreen.Instance.LoadingHasStarted += OnLoadingHasStarted;
        }
        
        private void OnDestroy()
        {
            // The loading screen singleton may already be gone during teardown, in which case
            // there is nothing to unsubscribe from.
            if (!LoadingScreen.Instance) return;
            LoadingScreen.Instance.LoadingHasStarted -= OnLoadingHasStarted;
        }

        private void OnLoadingHasStarted()
        {
            if (_soundEmitter)
            {
                // Lerps volume from its current value to 0 over 0.3 s; nothing in this component
                // raises it again.
                StartCoroutine(Coroutines.AsynchronousLerpValue(
                    SetVolume,
                    _soundEmitter.GetVolume(),
                    0,
                    0.3f,
                    MappingFunctionType.Square));
            }

            if (_crossFadeSoundEmitter)
            {
                _crossFadeSoundEmitter.CrossFadeTo(-1, 0.3f, 0.3f);
            }
        }

        private void SetVolume(float volume)
        {
            _soundEmitter.SetVolume(volume);
        }
    }
}
