/*
 * How a customer pays, by cash or card, with None as the default.
 */
namespace _scripts._by_scene._store._cash_register
{
    public enum PaymentType
    {
        None,
        Cash,
        Card
    }
}
