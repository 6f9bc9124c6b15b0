/*
 * Exposes the Image that EmojiFactory fills with a missing article's icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace _scripts._by_scene._store._emoji_queue
{
    public class MissingArticleIcon : MonoBehaviour
    {
        [SerializeField] private Image articleImage;

        public Image GetImage()
        {
            return articleImage;
        }
    }
}
