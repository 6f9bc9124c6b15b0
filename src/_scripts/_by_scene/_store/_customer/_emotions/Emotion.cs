/*
 * Customer emotions, with None as the zero default.
 */
namespace _scripts._by_scene._store._customer._emotions
{
    public enum Emotion
    {
        None,
        Neutral,
        Happy,
        Sad,
        Sleepy,
        TooExpensive
    }
}
