/*
 * Icon kinds passed to IEmojiFactory.CreateEmoji; None has value zero, the default.
 */
namespace _scripts._by_scene._store._emoji_queue
{
    public enum Emoji
    {
        None,
        Package,
        Invoice,
        Loan,
        Happy,
        Sad,
        Sleepy,
        TooExpensive
    }
}
