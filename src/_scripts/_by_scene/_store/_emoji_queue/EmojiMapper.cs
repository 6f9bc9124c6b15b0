/*
 * Translates a customer Emotion into the Emoji shown in the queue.
 */
using System.Collections.Generic;
using _scripts._by_scene._store._customer._emotions;
using Produktivkeller.SimpleLogging;

namespace _scripts._by_scene._store._emoji_queue
{
    public static class EmojiMapper
    {
        private static readonly Dictionary<Emotion, Emoji> EmotionToEmojiMap = new()
        {
            { Emotion.Happy, Emoji.Happy },
            { Emotion.Sad, Emoji.Sad },
            { Emotion.Sleepy, Emoji.Sleepy },
            { Emotion.TooExpensive, Emoji.TooExpensive },
        };

        public static Emoji GetEmojiFromEmotion(Emotion emotion)
        {
            // Neutral maps to None silently. Any other unmapped emotion logs a warning before
            // returning None.
            if (emotion == Emotion.Neutral)
                return Emoji.None;

            if (EmotionToEmojiMap.TryGetValue(emotion, out var emoji))
                return emoji;

            SLog.Warn($"No corresponding Emoji found for Emotion: {emotion}");
            return Emoji.None;
        }
    }
}
