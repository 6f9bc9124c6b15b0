using System.Collections.Generic;
using Photon.Voice.Fusion;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._common._menu
{
    /// <summary>
    /// Shows the current multiplayer room name and its localized region in the menu. It starts
    /// hidden, and Show stores the room name and region, activates the object and fills the labels.
    /// When the language changes, the texts are refreshed from the stored values. Unknown regions
    /// are shown as the default region.
    /// </summary>
    public class RoomNameInMenu : MonoBehaviour, ILocalized
    {
        [SerializeField] private TMP_Text roomNameText;
        [SerializeField] private TMP_Text regionText;
        
        [Inject] private ILocalizationService _localizationService;
        
        private const string DefaultRegion = "automatic";
        /// <summary>
        /// The known region codes, plus the default. Each code forms part of a localization key.
        /// </summary>
        private readonly HashSet<string> _knownRegions = new()
        {
            "asia", "cn", "jp", "eu", "sa", "kr", "us", DefaultRegion
        };

        private string _roomName;
        private string _region;
        
        private void Start()
        {
            Hide();
        }
        
        public void Show(string roomName, string region)
        {
            _roomName = roomName;
            _region = region;

            gameObject.SetActive(true);
            UpdateTexts();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
        
        /// <summary>
        /// "eu" stays "eu" and resolves the key "multi-player.region.eu". An unrecognized value
        /// such as "xx" logs a warning and uses "automatic".
        /// </summary>
        private string DetermineRegion(string region)
        {
            Debug.Log($"[REGION] Current region is: {region}");
            if (_knownRegions.Contains(region))
            {
                return region;
            }

            Debug.LogWarning($"[REGION] Warning: Region '{region}' is not recognized. Falling back to default region '{DefaultRegion}'.");
            return DefaultRegion;
        }

        public void OnLanguageHasChanged()
        {
            UpdateTexts();
        }
        
        private void UpdateTexts()
        {
            // Nothing is written until the localization service has been injected and both a room
            // name and a region have been given through Show.
            if (_localizationService == null 
                || string.IsNullOrWhiteSpace(_roomName)
                || string.IsNullOrWhiteSpace(_region))
            {
                return;
            }

            roomNameText.text = _roomName;
            regionText.text = _localizationService.ResolveLocalizationKey($"multi-player.region.{DetermineRegion(_region)}");
        }
    }
}
