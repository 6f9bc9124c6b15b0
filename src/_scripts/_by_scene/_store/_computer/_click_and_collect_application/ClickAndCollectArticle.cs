using Fusion;

namespace _scripts._by_scene._store._computer._click_and_collect_application
{
    /// <summary>
    /// One line of a click and collect order: which article, how many, and its price in cents when
    /// the order was placed.
    /// </summary>
    public struct ClickAndCollectArticle : INetworkStruct
    {
        public NetworkString<_128> ArticleId;
        public int Amount;
        public int PricePerArticle;
    }
}
