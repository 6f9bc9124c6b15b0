/*
 * Empty types that carry no data; only the type tells market changes from purchase changes.
 */
namespace _scripts._by_scene._store._price_fluctuation
{
    public class MarketPricesChangedSignal { }
    public class PurchasePricesChangedSignal { }
}
