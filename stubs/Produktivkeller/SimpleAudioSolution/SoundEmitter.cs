// Stand-in for Produktivkeller.SimpleAudioSolution (outside library): a looping or one-off sound on an
// object. Audio output is a device: only the key, volume and playing state are held.
using Produktivkeller.SimpleLogging;
using UnityEngine;

namespace Produktivkeller.SimpleAudioSolution.Emitter
{
    public class SoundEmitter : MonoBehaviour
    {
        public string key;
        [SerializeField] private float volume = 1f;

        private bool _playing;

        public void Play()
        {
            _playing = true;
            ConsoleLog.Write("DEBUG", "SoundEmitter", "play " + key);
        }

        public void Stop()
        {
            _playing = false;
        }

        public bool IsPlaying()
        {
            return _playing;
        }

        public float GetVolume()
        {
            return volume;
        }

        public void SetVolume(float newVolume)
        {
            volume = newVolume;
        }
    }
}
