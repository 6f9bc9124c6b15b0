/*
 * Wraps one scenario's id, directory, parsed JSON data and thumbnail, and resolves the texts shown
 * for it. When the JSON sets builtInLocalization, the name, description and credits come from
 * localization keys built from the id. Otherwise they come from per-language dictionaries in the
 * JSON, trying the current language, then the configured default language, then falling back to
 * "-". The remaining getters return the stored values unchanged.
 */
using System.Collections.Generic;
using System.IO;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleLocalization.Unity.Data;
using UnityEngine;

namespace _scripts._by_scene._scenario_selection
{
    public class Scenario
    {
        private ScenarioId _scenarioId;
        private ScenarioJson _scenarioJson;
        private DirectoryInfo _directoryInfo;
        private Texture2D _thumbnail;

        public Scenario(ScenarioId scenarioId, DirectoryInfo directoryInfo, ScenarioJson scenarioJson,
            Texture2D thumbnail)
        {
            _scenarioId = scenarioId;
            _scenarioJson = scenarioJson;
            _directoryInfo = directoryInfo;
            _thumbnail = thumbnail;
        }

        /// <summary>
        /// The name, description and credits resolvers all follow the same pattern: a built-in
        /// scenario uses a key such as "scenario.name." followed by the string form of
        /// _scenarioId.id, and any other scenario reads its own per-language dictionary.
        /// </summary>
        public string ResolveName()
        {
            if (_scenarioJson.builtInLocalization)
            {
                return LocalizationService.Instance.ResolveLocalizationKey($"scenario.name.{_scenarioId.id}");
            }

            return ResolveString(_scenarioJson.name);
        }

        public string ResolveDescription()
        {
            if (_scenarioJson.builtInLocalization)
            {
                return LocalizationService.Instance.ResolveLocalizationKey($"scenario.description.{_scenarioId.id}");
            }

            return ResolveString(_scenarioJson.description);
        }

        public string ResolveCredits()
        {
            if (_scenarioJson.builtInLocalization)
            {
                return LocalizationService.Instance.ResolveLocalizationKey($"scenario.credits.{_scenarioId.id}");
            }

            return ResolveString(_scenarioJson.credits);
        }

        public string GetScenarioId()
        {
            return _scenarioId.id.Value;
        }

        public ContentSource GetContentSource()
        {
            return _scenarioId.contentSource;
        }

        public DirectoryInfo GetDirectoryInfo()
        {
            return _directoryInfo;
        }

        public Texture2D GetThumbnail()
        {
            return _thumbnail;
        }

        public bool IsComingSoon()
        {
            return _scenarioJson.comingSoon;
        }

        /// <summary>
        /// The cast drops any fractional part, so an expected play time of 45.9 is shown as "45".
        /// </summary>
        public string GetExpectedPlayTime()
        {
            return ((int)_scenarioJson.expectedPlayTime).ToString() ?? "";
        }

        /// <summary>
        /// Lookup order is current language, then the default language from the localization
        /// configuration, then "-". A null dictionary also gives "-". For example, with current
        /// language French, default English, and a dictionary holding only English, the trimmed
        /// English text is returned.
        /// </summary>
        private string ResolveString(Dictionary<LanguageId, string> localizationDictionary)
        {
            if (localizationDictionary == null)
            {
                return "-";
            }

            var currentLanguageId = LocalizationService.Instance.CurrentLanguageId;
            if (localizationDictionary.ContainsKey(currentLanguageId))
            {
                // Trim strips stray whitespace from hand-written JSON values, so they display
                // cleanly on the card.
                return localizationDictionary[currentLanguageId].Trim();
            }

            var defaultLanguageId = SimpleLocalizationConfigurationProvider.Instance.SimpleLocalizationConfiguration
                .defaultLanguageId;

            if (localizationDictionary.ContainsKey(defaultLanguageId))
            {
                return localizationDictionary[defaultLanguageId].Trim();
            }

            return "-";
        }
    }
}
