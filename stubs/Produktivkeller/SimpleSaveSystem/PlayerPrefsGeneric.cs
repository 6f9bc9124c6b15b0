// Stand-in for Produktivkeller.SimpleSaveSystem (outside toolkit): settings storage over the engine's PlayerPrefs.
using UnityEngine;

namespace Produktivkeller.SimpleSaveSystem.Player_Prefs_Wrapper
{
    public static class PlayerPrefsGeneric
    {
        public static bool IsReady() { return true; }
        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
        public static string GetString(string key) { return PlayerPrefs.GetString(key); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static float GetFloat(string key) { return PlayerPrefs.GetFloat(key); }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
        public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
        public static void Save() { PlayerPrefs.Save(); }
    }
}
