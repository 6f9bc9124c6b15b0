/*
 * Connects Currency to a single-select setting, passing the option count, localized names, initial
 * index and changes straight through.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleUiKit.Core.Settings.Interface;
using UnityEngine;
using Zenject;

namespace _scripts._custom_settings._currency
{
    public class CurrencyProvider : MonoBehaviour, ISettingsSingleSelectProvider
    {
        private List<string> _options;

        [Inject] private Currency _currency;
        
        public string GetLocalizedOption(int index)
        {
            return _currency.GetName(index);
        }

        public void OnSelectionChanged(int index)
        {
            _currency.ChangeToIndex(index);
        }

        /// <summary>
        /// With no saved choice, this comes from the culture-based guess in Currency.
        /// </summary>
        public int GetInitialIndex()
        {
            return _currency.GetCurrentIndex();
        }

        public int GetCount()
        {
            return _currency.GetCount();
        }

        public string GetId()
        {
            return "currency";
        }
    }
}
