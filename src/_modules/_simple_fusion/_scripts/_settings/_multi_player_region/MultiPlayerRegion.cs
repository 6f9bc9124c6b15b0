/*
 * Keeps the list of selectable multiplayer region ids and persists the chosen index in player
 * prefs, defaulting to index 0 when nothing is stored.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleSaveSystem.Player_Prefs_Wrapper;
using UnityEngine;

namespace _modules._simple_fusion._scripts._settings._multi_player_region
{
    public class MultiPlayerRegion : MonoBehaviour
    {
        private const string PlayerPrefKey = "multi-player-region";

        [SerializeField] private List<string> regionIds;

        public int GetCount()
        {
            return regionIds.Count;
        }

        public void Change(int index)
        {
            // Saved immediately, so the choice is written at once.
            PlayerPrefsGeneric.SetInt(PlayerPrefKey, index);
            PlayerPrefsGeneric.Save();
        }

        public int GetCurrentIndex()
        {
            if (!PlayerPrefsGeneric.HasKey(PlayerPrefKey))
                return 0;

            return PlayerPrefsGeneric.GetInt(PlayerPrefKey);
        }

        public string GetCurrent()
        {
            // Assumes the stored index lies within regionIds; the list is indexed directly.
            return regionIds[GetCurrentIndex()];
        }

        public string GetName(int index)
        {
            // Looks up the label under a prefixed key; for example, id "eu" resolves
            // "multi-player.region.eu".
            return SingletonMonoBehaviour<Produktivkeller.SimpleLocalization.Unity.Core.LocalizationService>.Instance
                .ResolveLocalizationKey("multi-player.region." + regionIds[index]);
        }
    }
}
