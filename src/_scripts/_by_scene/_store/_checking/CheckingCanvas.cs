/*
 * Loading canvas with an optional localized feedback line. The key is stored rather than the text,
 * so a language change resolves it again.
 */
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using TMPro;
using UnityEngine;

namespace _scripts._by_scene._store._checking
{
    public class CheckingCanvas : SimpleUiElement, ILocalized
    {
        [SerializeField] private GameObject feedbackWrapper;
        [SerializeField] private TMP_Text feedback;
        
        private string _localizationKey;

        public void ShowFeedback(string localizationKey)
        {
            _localizationKey = localizationKey;
            UpdateText();
        }

        public void OnLanguageHasChanged()
        {
            UpdateText();
        }
        
        private void UpdateText()
        {
            // A null or blank key hides the feedback line instead of showing an empty one.
            if (string.IsNullOrWhiteSpace(_localizationKey))
            {
                feedbackWrapper.SetActive(false);
                return;
            }

            feedbackWrapper.SetActive(true);
            feedback.text = LocalizationService.Instance.ResolveLocalizationKey(_localizationKey);
        }

        public void Close()
        {
            // Hides the feedback line first, so it is not visible while the canvas fades out.
            feedbackWrapper.SetActive(false);
            FadeOutToLeft();
        }
    }
}
