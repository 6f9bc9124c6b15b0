/*
 * Has no members, so firing it only announces that the currency changed.
 */
namespace _scripts._custom_settings._currency
{
    public class CurrencyChangedSignal
    {
    }
}
