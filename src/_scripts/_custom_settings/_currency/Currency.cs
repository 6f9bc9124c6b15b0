/*
 * A singleton holding two parallel serialized lists, one of localization keys for names and one of
 * currency ids, which share an index. The chosen index is saved under "currency". With nothing
 * saved, it picks the Euro entry when the culture's currency symbol is "€" and the Dollar entry
 * otherwise. ChangeToIndex saves the index and, when a StoreInjector exists, fires
 * CurrencyChangedSignal and re-selects the current language.
 */
using System.Collections.Generic;
using System.Globalization;
using _scripts._by_scene._store;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleSaveSystem.Player_Prefs_Wrapper;
using UnityEngine;

namespace _scripts._custom_settings._currency
{
    public class Currency : SingletonMonoBehaviour<Currency>
    {
        private const string PlayerPrefKey = "currency";

        [SerializeField] private List<string> currencyNameKeys;
        [SerializeField] private List<CurrencyId> currencyIds;

        public int GetCount()
        {
            // Uses the shorter list, so every index below the count is valid in both lists.
            return Mathf.Min(currencyNameKeys.Count, currencyIds.Count);
        }

        public void ChangeToIndex(int index)
        {
            // No range check is made; the index is stored as given and later used directly by
            // GetCurrent.
            PlayerPrefsGeneric.SetInt(PlayerPrefKey, index);
            PlayerPrefsGeneric.Save();
            
            if (StoreInjector.Instance)
            {
                StoreInjector.Instance.GetSignalBus().Fire(new CurrencyChangedSignal());
                LocalizationService.Instance.ChangeLanguage(LocalizationService.Instance.CurrentLanguageId);
            }
        }

        public int GetCurrentIndex()
        {
            if (!PlayerPrefsGeneric.HasKey(PlayerPrefKey))
            {
                return DetermineCurrencyIndexForCurrentCulture();
            }

            return PlayerPrefsGeneric.GetInt(PlayerPrefKey);
        }

        private int DetermineCurrencyIndexForCurrentCulture()
        {
            if (CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol == "€")
            {
                // IndexOf yields -1 when the list lacks the id.
                return currencyIds.IndexOf(CurrencyId.Euro);
            }

            return currencyIds.IndexOf(CurrencyId.Dollar);
        }

        public CurrencyId GetCurrent()
        {
            var currentIndex = GetCurrentIndex();
            return currencyIds[currentIndex];
        }

        public string GetName(int index)
        {
            return LocalizationService.Instance.ResolveLocalizationKey(currencyNameKeys[index]);
        }

        public string GetCurrencySymbol()
        {
            // Ids other than Euro and Dollar give an empty symbol.
            return GetCurrent() switch
            {
                CurrencyId.Euro => "€",
                CurrencyId.Dollar => "$",
                _ => ""
            };
        }

        protected override bool ShouldDestroyOnLoad()
        {
            return true;
        }
    }
}
