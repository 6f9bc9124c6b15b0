// Stand-in for Produktivkeller.SimpleLocalization (outside toolkit): shows its key's text in the TMP_Text beside it.
using Produktivkeller.SimpleLocalization.Unity.Core;
using TMPro;
using UnityEngine;

namespace Produktivkeller.SimpleLocalization.Unity.Components
{
    public class LocalizedText : MonoBehaviour, ILocalized
    {
        public string translationKey;

        public void Start()
        {
            var text = GetComponent<TMP_Text>();
            if (text) text.text = LocalizationService.Instance.ResolveLocalizationKey(translationKey);
        }

        public void OnLanguageHasChanged()
        {
            Start();
        }
    }
}
