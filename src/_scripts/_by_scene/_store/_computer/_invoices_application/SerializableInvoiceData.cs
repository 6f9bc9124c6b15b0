using _scripts._by_scene._store._invoices;

namespace _scripts._by_scene._store._computer._invoices_application
{
    /// <summary>
    /// Plain serializable counterpart of InvoiceData, without the rent and loan data.
    /// </summary>
    [System.Serializable]
    public class SerializableInvoiceData
    {
        public string Name;
        public string CreatorId;
        public int DayOfInvoice;
        public int DayOfPreviousInvoice; // Required for rent - to determine how many days will be due next
        public int DayDue;
        public int AmountDue; // In cents
        public InvoiceType InvoiceType;
        public string InvoiceGuid;
    }
}
