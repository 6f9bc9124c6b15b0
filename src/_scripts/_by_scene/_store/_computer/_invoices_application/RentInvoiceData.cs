using Fusion;

namespace _scripts._by_scene._store._computer._invoices_application
{
    /// <summary>
    /// Rent of one extension on an invoice: its daily cost in cents and the day from which it is
    /// rented.
    /// </summary>
    public struct RentInvoiceData : INetworkStruct
    {
        public int DailyRentCost;
        public int StartDay;
    }
}
