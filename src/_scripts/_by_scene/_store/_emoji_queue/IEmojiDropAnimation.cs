using UnityEngine;

namespace _scripts._by_scene._store._emoji_queue
{
    /// <summary>
    /// Where an icon starts its fall and where it lands above the icons already shown.
    /// </summary>
    public interface IEmojiDropAnimation
    {
        Vector2 DropStart(RectTransform dropCanvas, RectTransform emoji);
        Vector2 DropEnd(RectTransform dropCanvas, RectTransform emoji, int existingEmojis, float yOffset);
    }
}
