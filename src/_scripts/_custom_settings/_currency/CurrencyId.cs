/*
 * Currencies; Euro has value zero, so an unset CurrencyId means Euro.
 */
namespace _scripts._custom_settings._currency
{
    public enum CurrencyId
    {
        Euro,
        Dollar
    }
}
