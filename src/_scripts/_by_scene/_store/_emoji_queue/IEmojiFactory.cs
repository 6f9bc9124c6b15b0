using JaldaLor.ShopSimulatorModding.Article;
using UnityEngine;

namespace _scripts._by_scene._store._emoji_queue
{
    /// <summary>
    /// Creates the hidden icon objects that the EmojiAnimationQueue drops into its column.
    /// </summary>
    public interface IEmojiFactory
    {
        GameObject CreateEmoji(Emoji emoji);
        GameObject CreateMissingArticleEmoji(Article missingArticle);
    }
}
