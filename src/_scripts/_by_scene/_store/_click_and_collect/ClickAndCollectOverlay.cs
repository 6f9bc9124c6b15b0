/*
 * Overlay describing one click-and-collect box: a title with the order's hash and one line per
 * distinct article, shown as count and localized name. Show binds a box and fades in; Hide fades
 * out and unbinds it. The texts are rebuilt on show, on a language change and when a refresh names
 * the bound box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _scripts._by_scene._store._localization;
using Produktivkeller.SimpleCodePatterns;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using JaldaLor.ShopSimulatorModding.Article;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._click_and_collect
{
    public class ClickAndCollectOverlay : SimpleUiElement, ILocalized
    {
        [SerializeField] private TMP_Text titleText;
        [SerializeField] private List<TMP_Text> articleTexts;
        [Inject] private ContentLocalization _contentLocalization;

        private ClickAndCollectBoxInStore _clickAndCollectBoxInStore;

        public void Show(ClickAndCollectBoxInStore clickAndCollectBoxInStore)
        {
            _clickAndCollectBoxInStore = clickAndCollectBoxInStore;
            UpdateTexts();
            FadeInFromLeft();
        }

        public void Hide()
        {
            FadeOutToLeft();
            _clickAndCollectBoxInStore = null;
        }

        private void UpdateTexts()
        {
            // With no bound box, after Hide or before any Show, the texts stay unchanged.
            if (!_clickAndCollectBoxInStore)
            {
                return;
            }

            var title = LocalizationService.Instance.ResolveLocalizationKey("click-and-collect-overlay.title");
            // The localized title is a format string that receives the order hash as its first
            // argument.
            title =
                string.Format(title,
                              _clickAndCollectBoxInStore.ClickAndCollectItem.ClickAndCollectHash.Value);
            titleText.text = title;

            var uniqueArticlesCount = _clickAndCollectBoxInStore.GetUniqueArticlesWithCount();
            var uniqueArticles = uniqueArticlesCount.Keys.ToList();
            for (int i = 0; i < articleTexts.Count; i++)
            {
                // Text slots beyond the distinct articles show a dash: with two distinct articles
                // and four slots, slots 2 and 3 read "-". Articles beyond the slot count are not
                // shown.
                if (i >= uniqueArticlesCount.Count)
                {
                    articleTexts[i].text = "-";
                    continue;
                }

                articleTexts[i].text = uniqueArticlesCount[uniqueArticles[i]] + " x " +
                                       _contentLocalization.ResolveShopItemName(uniqueArticles[i]);
            }
        }

        public void OnLanguageHasChanged()
        {
            UpdateTexts();
        }

        public void RefreshIfThisIsCurrentBox(ClickAndCollectBoxInStore clickAndCollectBoxInStore)
        {
            // Reference comparison, so updates for any other box are ignored.
            if (_clickAndCollectBoxInStore != clickAndCollectBoxInStore)
            {
                return;
            }

            UpdateTexts();
        }
    }
}
