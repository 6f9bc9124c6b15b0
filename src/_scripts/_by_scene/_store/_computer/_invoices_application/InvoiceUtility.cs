/*
 * Turns an invoice type into its localized display name, or an empty string for the default type.
 */
using _scripts._by_scene._store._invoices;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;

namespace _scripts._by_scene._store._computer._invoices_application
{
    public static class InvoiceUtility
    {
        public static string GetLocalizedInvoiceType(InvoiceType invoiceType)
        {
            if (invoiceType == InvoiceType.Default)
            {
                return string.Empty;
            }
            // The key comes from the lowercased enum name. For example, InvoiceType.Rent resolves
            // 'invoice.type.rent'.
            var key = $"invoice.type.{invoiceType.ToString().ToLower()}";
            return LocalizationService.Instance.ResolveLocalizationKey(key);
        }
    }
}
