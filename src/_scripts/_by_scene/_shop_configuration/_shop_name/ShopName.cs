/*
 * A selectable shop name suggestion that holds a localization key. It shows the resolved text and
 * resolves it again when the language changes. It is selected on click, not on hover, and
 * selection sends the resolved name to ShopNamePreview with the flag that also fills the input
 * field.
 */
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Select;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._shop_configuration._shop_name
{
    public class ShopName : Selectable, ILocalized
    {
        [SerializeField] private TMP_Text text;

        [Inject] private ShopNamePreview _shopNamePreview;

        private string _shopNameKey;

        public void Apply(string shopNameKey)
        {
            _shopNameKey = shopNameKey;

            UpdateText();
        }

        private void UpdateText()
        {
            // An empty or whitespace key leaves the text as it was in the prefab.
            if (string.IsNullOrWhiteSpace(_shopNameKey))
            {
                return;
            }

            text.text = LocalizationService.Instance.ResolveLocalizationKey(_shopNameKey);
        }

        protected override bool SelectOnHover()
        {
            return false;
        }

        protected override bool SelectOnClick()
        {
            return true;
        }

        protected override void OnSelect()
        {
            if (string.IsNullOrWhiteSpace(_shopNameKey))
            {
                return;
            }

            // The name is resolved at selection time, so a later language change does not alter
            // the preview or the input field.
            _shopNamePreview.Apply(
                LocalizationService.Instance.ResolveLocalizationKey(_shopNameKey),
                true
            );
        }

        public void OnLanguageHasChanged()
        {
            UpdateText();
        }
    }
}
