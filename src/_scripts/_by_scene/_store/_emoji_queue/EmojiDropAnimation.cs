/*
 * Computes where a dropping emoji starts and lands; both points sit half an emoji width left of
 * the canvas's right edge. Landing height stacks up from -540: with 2 existing emojis, an offset
 * of 60 and a height of 50, it lands at -540 + 120 + 25 = -395.
 */
using UnityEngine;

namespace _scripts._by_scene._store._emoji_queue
{
    public class EmojiDropAnimation : IEmojiDropAnimation
    {
        public Vector2 DropStart(RectTransform dropCanvas, RectTransform emoji)
        {
            return new Vector2(dropCanvas.rect.width - emoji.rect.width / 2, 540 - emoji.rect.height / 2);
        }

        public Vector2 DropEnd(RectTransform dropCanvas, RectTransform emoji, int existingEmojis, float yOffset)
        {
            var totalOffset = existingEmojis * yOffset;

            return new Vector2(dropCanvas.rect.width - emoji.rect.width / 2,
                -540 + totalOffset + (emoji.rect.height / 2));
        }
    }
}
