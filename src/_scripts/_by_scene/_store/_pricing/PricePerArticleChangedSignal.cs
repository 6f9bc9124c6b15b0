namespace _scripts._by_scene._store._pricing
{
    /// <summary>
    /// Signals to react to changes of article prices.
    /// </summary>
    public class PricePerArticleChangedSignal
    {
    }
}
