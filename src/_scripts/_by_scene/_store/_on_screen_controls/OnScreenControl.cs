/*
 * Shows one control hint: the input icon for an action name plus a localized label, which is
 * resolved again whenever the language changes.
 */
using System;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using CyneVik;
using TMPro;
using UnityEngine;

namespace _scripts._by_scene._store._on_screen_controls
{
    public class OnScreenControl : MonoBehaviour, ILocalized
    {
        [SerializeField] private ReIconedImageAction reIconedImageAction;
        [SerializeField] private TMP_Text label;

        private string _action;

        public void Apply(string action)
        {
            _action = action;
            reIconedImageAction.ChangeActionName(action);
            UpdateText();
        }

        public void OnLanguageHasChanged()
        {
            UpdateText();
        }

        private void UpdateText()
        {
            // There is nothing to look up before Apply has stored an action.
            if (string.IsNullOrWhiteSpace(_action))
            {
                return;
            }

            // Key example: "Change - Add" becomes "change---add" after lowering and replacing
            // spaces, then collapses to "change-add"; a trailing + - * or / is then cut, so
            // "Furniture - Rotate/" yields "furniture-rotate".
            string languageKey = _action.ToLower().Replace(" ", "-").Replace("---", "-");
            if (languageKey.EndsWith('+') || languageKey.EndsWith('-') || languageKey.EndsWith('*') || languageKey.EndsWith('/'))
            {
                languageKey = languageKey.Substring(0, languageKey.Length - 1);
            }
            
            label.text = SingletonMonoBehaviour<LocalizationService>.Instance.ResolveLocalizationKey($"controls.{languageKey}");
        }
    }
}
