// Stand-in for the engine's audio components: nothing is heard; isPlaying and time follow Play/Stop and the frames.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private double _startedAt = -1;
        private float _offset;

        public AudioClip clip { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public bool spatialize { get; set; }
        public float spread { get; set; }
        public float panStereo { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public int priority { get; set; } = 128;
        public float reverbZoneMix { get; set; } = 1f;
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public bool ignoreListenerPause { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }

        public float time
        {
            get
            {
                if (_startedAt < 0) return _offset;
                float t = _offset + (float)(Time.UnscaledNow - _startedAt) * pitch;
                float len = clip == null ? 0f : clip.length;
                return loop && len > 0f ? t % len : Math.Min(t, len);
            }
            set { _offset = value; if (_startedAt >= 0) _startedAt = Time.UnscaledNow; }
        }

        public bool isPlaying
        {
            get { return _startedAt >= 0 && clip != null && (loop || _offset + (Time.UnscaledNow - _startedAt) * pitch < clip.length); }
        }

        public void Play() { _startedAt = Time.UnscaledNow; _offset = 0f; }
        /// <summary>
        /// Both delayed overloads start at once here and ignore the delay; Unity starts playback
        /// only after it.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        /// <summary>
        /// The one-shot overloads do nothing here, where Unity plays the clip on this source.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { _startedAt = -1; _offset = 0f; }
        public void Pause() { _offset = time; _startedAt = -1; }
        public void UnPause() { _startedAt = Time.UnscaledNow; }

        /// <summary>
        /// Nothing plays here; Unity makes a temporary AudioSource object at the position.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }

    public class AudioMixer : Object
    {
        private readonly System.Collections.Generic.Dictionary<string, float> _floats = new System.Collections.Generic.Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and true returned here; Unity returns false for a name that is not an
        /// exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { _floats[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return _floats.TryGetValue(name, out value); }
        public AudioMixerGroup[] FindMatchingGroups(string subPath) { return new AudioMixerGroup[0]; }
    }
}
