// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): the settings screen. At start it makes a row
// "Setting - <id>" for every settings provider in the scenes, showing "<label>: <value>" (label: the text of
// "settings.<id>"; value: the provider's, read again by ShowValues when the menu shows); a click on a row picks
// the next option, flips a toggle or moves a slider by 0.1 (from 1 back to 0), and tells the provider. Its own
// row "Setting - language" goes through the languages that have a table and changes the language.
using System;
using System.Collections.Generic;
using System.Linq;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization;
using Produktivkeller.SimpleLocalization.Unity.Data;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Settings.Interface;
using Produktivkeller.SimpleUiKit.Core.Settings.Scriptable_Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Produktivkeller.SimpleUiKit.Core.Settings
{
    public class SettingsScreen : MonoBehaviour, ILocalized
    {
        private readonly List<Action> _refreshRows = new List<Action>();
        private readonly List<Action> _readValues = new List<Action>();

        private void Start()
        {
            var languages = ((LanguageId[])Enum.GetValues(typeof(LanguageId))).Where(l => LocalizationTable.Load(l) != null).ToList();
            AddRow("language", () => { }, () => Localize("language." + LocalizationService.Instance.CurrentLanguageId), () =>
                LocalizationService.Instance.ChangeLanguage(languages[(languages.IndexOf(LocalizationService.Instance.CurrentLanguageId) + 1) % languages.Count]));
            foreach (var component in FindObjectsOfType<MonoBehaviour>(true))
            {
                switch (component)
                {
                    case ISettingsSingleSelectProvider singleSelect:
                        var index = 0;
                        AddRow(singleSelect.GetId(), () => index = singleSelect.GetInitialIndex(), () => singleSelect.GetLocalizedOption(index), () =>
                        {
                            index = (index + 1) % singleSelect.GetCount();
                            singleSelect.OnSelectionChanged(index);
                        });
                        break;
                    case ISettingsToggleProvider toggle:
                        var state = false;
                        AddRow(toggle.GetId(), () => state = toggle.GetInitialState(), () => Localize(state ? "settings.on" : "settings.off"), () =>
                        {
                            state = !state;
                            toggle.OnSelectionChanged(state);
                        });
                        break;
                    case ISettingsSliderProvider slider:
                        var settingsItem = ScriptableObject.CreateInstance<SettingsItem>();
                        settingsItem.id = slider.GetId();
                        slider.Initialize(settingsItem);
                        var value = 0f;
                        AddRow(slider.GetId(), () => value = slider.GetInitialValueBetween0And1(), () => slider.FormatText(value), () =>
                        {
                            value = value >= 1 ? 0 : Mathf.Min(1, (float)Math.Round(value + 0.1f, 1));
                            slider.OnValueChanged(value);
                        });
                        break;
                }
            }
        }

        private void AddRow(string id, Action readValue, Func<string> valueText, Action next)
        {
            var row = new GameObject("Setting - " + id);
            row.transform.SetParent(transform, false);
            var text = row.AddComponent<TextMeshProUGUI>();
            Action refresh = () => text.text = $"{Localize("settings." + id)}: {valueText()}";
            readValue();
            refresh();
            _readValues.Add(readValue);
            _refreshRows.Add(refresh);
            row.AddComponent<Button>().onClick.AddListener(() =>
            {
                next();
                refresh();
            });
        }

        public void ShowValues()
        {
            foreach (var readValue in _readValues) readValue();
            OnLanguageHasChanged();
        }

        public void OnLanguageHasChanged()
        {
            foreach (var refresh in _refreshRows) refresh();
        }

        private static string Localize(string key)
        {
            return LocalizationService.Instance.ResolveLocalizationKey(key);
        }
    }
}
