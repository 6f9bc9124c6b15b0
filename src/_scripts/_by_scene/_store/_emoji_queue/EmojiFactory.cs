/*
 * Creates the UI objects dropped by EmojiAnimationQueue. Each one is instantiated under the drop
 * parent with alpha 0 so the queue can fade it in.
 */
using System.Text.RegularExpressions;
using JaldaLor.ShopSimulatorModding.Article;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace _scripts._by_scene._store._emoji_queue
{
    public class EmojiFactory : IEmojiFactory
    {
        private GameObject emojiPrefab;
        private GameObject missingArticleIconPrefab;
        private Transform dropParent;

        public EmojiFactory(GameObject prefab, GameObject missingArticlePrefab, Transform parent)
        {
            emojiPrefab = prefab;
            missingArticleIconPrefab = missingArticlePrefab;
            dropParent = parent;
        }

        public GameObject CreateEmoji(Emoji emoji)
        {
            var emojiObj = Object.Instantiate(emojiPrefab, dropParent);

            emojiObj.GetComponent<TMP_Text>().text = $"<sprite name=\"{EmojiToGlyphName(emoji)}\">";
            emojiObj.GetComponent<CanvasGroup>().alpha = 0f;

            return emojiObj;
        }

        private static string EmojiToGlyphName(Emoji emoji)
        {
            var glyphName = emoji.ToString();
            // Turns the enum name into a sprite glyph name by putting a hyphen before each capital
            // not at a word start, then lowercasing, so TooExpensive becomes too-expensive.
            return Regex.Replace(glyphName, "(\\B[A-Z])", "-$1").ToLower();
        }

        public GameObject CreateMissingArticleEmoji(Article missingArticle)
        {
            var missingArticleEmoji = Object.Instantiate(missingArticleIconPrefab, dropParent);
            var image = missingArticleEmoji.GetComponent<MissingArticleIcon>().GetImage();
            // The icon is applied only when both the prefab's image and the article's icon exist.
            // Otherwise the prefab's image is left as it was.
            if (image != null && missingArticle.GetIcon() != null)
            {
                image.sprite = missingArticle.GetIcon();
                image.enabled = true;
            }

            missingArticleEmoji.GetComponent<CanvasGroup>().alpha = 0f;
            return missingArticleEmoji;
        }
    }
}
