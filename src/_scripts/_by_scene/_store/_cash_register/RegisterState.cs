/*
 * States of the cash register, with None as the zero default value.
 */
namespace _scripts._by_scene._store._cash_register
{
    public enum RegisterState
    {
        None,
        Idle,
        Scan,
        TakePayment,
        GiveChange,
        NeedToPutCardIntoCardReader,
        InsertTotalIntoCardReader
    }
}
