// Stand-in for Produktivkeller.SimpleAudioSolution (outside library). Audio output is a device, so a
// played sound is only logged (debug level). Volumes per channel are kept through the live
// ISimpleAudioSolutionPersistence component, if the scene has one.
using System.Collections.Generic;
using System.Linq;
using Produktivkeller.SimpleAudioSolution.Persistence;
using Produktivkeller.SimpleLogging;
using UnityEngine;

namespace Produktivkeller.SimpleAudioSolution.Access
{
    public class SoundAccess
    {
        private static SoundAccess _instance;
        private readonly Dictionary<string, float> _volumes = new Dictionary<string, float>();

        public static SoundAccess GetInstance()
        {
            return _instance ?? (_instance = new SoundAccess());
        }

        public void PlayOneShot2D(string key, bool isUI = false, bool force = false, bool randomPitch = false)
        {
            ConsoleLog.Write("DEBUG", "SoundAccess", "play " + key);
        }

        public void PlayOneShot(string key, Vector3 position, bool force = false, bool useSpatialBlend = false)
        {
            ConsoleLog.Write("DEBUG", "SoundAccess", "play " + key + " at " + position);
        }

        public float GetVolume(string channel)
        {
            float volume;
            if (_volumes.TryGetValue(channel, out volume)) return volume;
            ISimpleAudioSolutionPersistence persistence = FindPersistence();
            string key = VolumeKey(channel);
            volume = persistence != null && persistence.HasKey(key) ? persistence.GetFloat(key) : 1f;
            _volumes[channel] = volume;
            return volume;
        }

        public void SetVolume(string channel, float volume)
        {
            _volumes[channel] = volume;
            ISimpleAudioSolutionPersistence persistence = FindPersistence();
            if (persistence == null) return;
            persistence.SetFloat(VolumeKey(channel), volume);
            persistence.Save();
        }

        private static string VolumeKey(string channel)
        {
            return "simple-audio-solution.volume." + channel;
        }

        private static ISimpleAudioSolutionPersistence FindPersistence()
        {
            return Object.FindObjectsOfType<MonoBehaviour>(true).OfType<ISimpleAudioSolutionPersistence>().FirstOrDefault();
        }
    }
}
