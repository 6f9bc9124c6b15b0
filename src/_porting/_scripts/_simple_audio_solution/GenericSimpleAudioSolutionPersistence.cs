using Produktivkeller.SimpleAudioSolution.Persistence;
using Produktivkeller.SimpleSaveSystem.Player_Prefs_Wrapper;
using UnityEngine;

namespace _porting._scripts._simple_audio_solution
{
    /// <summary>
    /// Adapter that meets the audio solution's persistence interface by forwarding every call
    /// unchanged to PlayerPrefsGeneric. As a result, audio settings are stored in the same
    /// PlayerPrefs-style store as other generic keys, and Save writes them out.
    /// </summary>
    public class GenericSimpleAudioSolutionPersistence : MonoBehaviour, ISimpleAudioSolutionPersistence
    {
        public bool HasKey(string key)
        {
            return PlayerPrefsGeneric.HasKey(key);
        }

        public void SetFloat(string key, float value)
        {
            PlayerPrefsGeneric.SetFloat(key, value);
        }

        public float GetFloat(string key)
        {
            return PlayerPrefsGeneric.GetFloat(key);
        }

        public void Save()
        {
            PlayerPrefsGeneric.Save();
        }
    }
}
