using Fusion;

namespace _scripts._by_scene._store._end_of_day._end_of_day_screen
{
    /// <summary>
    /// The day's figures that the end of day dialog shows; money values are in cents.
    /// </summary>
    public struct EndOfDayStatistics : INetworkStruct
    {
        public int Day;
        public int Xp;
        public int ShopLevel;
        public int Customers;
        public int ArticlesNotFound;
        public int ArticlesTooExpensive;
        public int Income;
        public int AdvertisementEarnings;
        public int ArticleCosts;
        public int FurnitureCosts;
        public int WorkerCosts;
        public int ExtensionCosts;
        public int InvoicedCosts;
        public int InvoiceLateFees;
        public int Profit;
    }
}
