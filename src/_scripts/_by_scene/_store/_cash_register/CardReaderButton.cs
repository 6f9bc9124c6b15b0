/*
 * Card reader buttons: ten digits, Back and Dot, with None as the zero default.
 */
namespace _scripts._by_scene._store._cash_register
{
    public enum CardReaderButton
    {
        None,
        Zero,
        One,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Back,
        Dot
    }
}
