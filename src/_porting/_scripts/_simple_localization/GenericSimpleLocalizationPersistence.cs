using Produktivkeller.SimpleLocalization.Persistence;
using Produktivkeller.SimpleSaveSystem.Player_Prefs_Wrapper;
using UnityEngine;

namespace _porting._scripts._simple_localization
{
    /// <summary>
    /// Adapter for the localization package's persistence interface. Each call for float and string
    /// values, key checks, deletion and saving goes straight to PlayerPrefsGeneric, so localization
    /// settings share that key/value store.
    /// </summary>
    public class GenericSimpleLocalizationPersistence : MonoBehaviour, ISimpleLocalizationPersistence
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

        public void SetString(string key, string value)
        {
            PlayerPrefsGeneric.SetString(key, value);
        }

        public string GetString(string key)
        {
            return PlayerPrefsGeneric.GetString(key);
        }

        public void DeleteKey(string key)
        {
            PlayerPrefsGeneric.DeleteKey(key);
        }

        public void Save()
        {
            PlayerPrefsGeneric.Save();
        }
    }
}
