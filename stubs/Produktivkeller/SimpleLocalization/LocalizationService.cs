// Stand-in for Produktivkeller.SimpleLocalization (outside toolkit): looks keys up in the current language's
// table (then the default language's); a key with no entry resolves to itself. The language is read back
// through the scene's ISimpleLocalizationPersistence, else recognized from the system.
using System;
using System.Collections.Generic;
using System.Linq;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Core.Servicing;
using Produktivkeller.SimpleLocalization.Persistence;
using Produktivkeller.SimpleLocalization.Unity.Data;
using Produktivkeller.SimpleLocalization.Unity.Language_Recognition;
using Produktivkeller.SimpleLocalization.Unity.Suppliers;
using UnityEngine;

namespace Produktivkeller.SimpleLocalization.Unity.Core
{
    public class LocalizationService : SingletonMonoBehaviour<LocalizationService>, ILocalizationService
    {
        private const string LanguageKey = "simple-localization.language";

        private bool _initialized;
        private LanguageId _currentLanguageId;
        private Dictionary<string, string> _table;
        private Dictionary<string, string> _defaultTable;

        public LanguageId CurrentLanguageId
        {
            get
            {
                InitializeIfNecessary();
                return _currentLanguageId;
            }
        }

        /// <summary>
        /// Created (and kept across loads) when no scene holds one.
        /// </summary>
        public new static LocalizationService Instance
        {
            get
            {
                var instance = SingletonMonoBehaviour<LocalizationService>.Instance;
                return instance ? instance : new GameObject("Localization Service").AddComponent<LocalizationService>();
            }
        }

        public string ResolveLocalizationKey(string key)
        {
            InitializeIfNecessary();
            if (key == null) return null;
            if (_table != null && _table.TryGetValue(key, out var text)) return text;
            if (_defaultTable != null && _defaultTable.TryGetValue(key, out text)) return text;
            return key;
        }

        public void ChangeLanguage(LanguageId languageId)
        {
            InitializeIfNecessary();
            Apply(languageId);

            var persistence = FindPersistence();
            if (persistence != null)
            {
                persistence.SetString(LanguageKey, languageId.ToString());
                persistence.Save();
            }

            LanguageChangeNotifier.NotifyAll();
        }

        private void InitializeIfNecessary()
        {
            if (_initialized) return;
            _initialized = true;

            var defaultLanguageId = SimpleLocalizationConfigurationProvider.Instance.SimpleLocalizationConfiguration.defaultLanguageId;
            _defaultTable = LocalizationTable.Load(defaultLanguageId);

            var persistence = FindPersistence();
            if (persistence != null && persistence.HasKey(LanguageKey)
                && Enum.TryParse(persistence.GetString(LanguageKey), out LanguageId stored))
            {
                Apply(stored);
                return;
            }

            var recognized = SystemLanguageSupplier.Recognize() ?? defaultLanguageId;
            foreach (var postProcessor in FindObjectsOfType<LanguageRecognitionPostProcessor>())
            {
                recognized = postProcessor.Process(recognized);
            }

            Apply(recognized);
        }

        private void Apply(LanguageId languageId)
        {
            _currentLanguageId = languageId;
            _table = LocalizationTable.Load(languageId);
        }

        private static ISimpleLocalizationPersistence FindPersistence()
        {
            return FindObjectsOfType<MonoBehaviour>(true).OfType<ISimpleLocalizationPersistence>().FirstOrDefault();
        }
    }
}
