/*
 * Builds a rent invoice's text in order: a header with the bold, localized company name; a line
 * for the base area charged at a fixed 199 per day since the previous invoice; one line per rented
 * extension, charged for the days it was held in this period; a total under a dashed rule; and the
 * shared footer from the base class. AppendExtensionDetails returns the extension sum so
 * AppendSummary can add it to the base rent, which AppendSummary computes again from the same
 * daily rate.
 */
using System;
using System.Text;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._invoices;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._computer._invoices_application._invoice_description;

namespace _scripts._by_scene._store._computer._invoices_application._invoice_description
{
    public class RentInvoiceDescription : BaseInvoiceDescription
    {
        public override string BuildFromInvoiceItem(ContentProvider contentProvider, InvoiceData invoiceData)
        {
            StringBuilder details = new StringBuilder();

            AppendHeader(details);
            string baseRentDescription = FormatBaseRentDescription(invoiceData);
            details.AppendLine(baseRentDescription);
            int totalExtensionCost = AppendExtensionDetails(details, invoiceData);
            AppendSummary(details, invoiceData, totalExtensionCost);
            AppendFooter(details, invoiceData);

            return details.ToString();
        }

        private void AppendHeader(StringBuilder details)
        {
            string key = "invoice.rent.description.header.message";
            string keyForCompanyName = "invoice.rent.description.header.company-name";

            string companyName = BoldText.ApplyTo(LocalizationService.Instance.ResolveLocalizationKey(keyForCompanyName));
            string result = string.Format(LocalizationService.Instance.ResolveLocalizationKey(key), companyName);

            details.AppendLine();
            details.AppendLine(result);
            details.AppendLine();
        }

        private string FormatBaseRentDescription(InvoiceData invoiceData)
        {
            // The same daily rate is repeated in AppendSummary; both must match for the total to
            // equal the listed lines.
            const int dailyRentCost = 199;
            // Example: a previous invoice on day 10 and this one on day 17 give 7 days and 7 × 199
            // = 1393.
            int daysCount = invoiceData.DayOfInvoice - invoiceData.DayOfPreviousInvoice;
            int totalCost = dailyRentCost * daysCount;

            string localizationKey = "invoice.rent.description.small-starter-area";
            string localizedNameOfRentObject = LocalizationService.Instance.ResolveLocalizationKey(localizationKey);

            return FormatRentDescription(localizedNameOfRentObject, daysCount, dailyRentCost, totalCost);
        }

        private string FormatRentDescription(string localizedNameOfRentObject, int daysCount, int dailyRentCost, int totalCost)
        {
            string dailyRentCostString = Money.Instance.Format(dailyRentCost);
            string totalCostString = Money.Instance.Format(totalCost);

            // More than one day shows the bold total with the day count and daily price, such as
            // 1393 (7x 199) in money format; otherwise only the bold daily price is shown.
            string formattedValue = daysCount > 1 ? $"{BoldText.ApplyTo(totalCostString)} ({daysCount}x {dailyRentCostString})" : $"{BoldText.ApplyTo(dailyRentCostString)}";

            // FormattedDaysPhrase comes from the base class.
            return $"- {localizedNameOfRentObject} ({FormattedDaysPhrase(daysCount)}):" + " " + formattedValue;
        }

        private int AppendExtensionDetails(StringBuilder details, InvoiceData invoiceData)
        {
            int totalExtensionCost = 0;

            foreach (var extensionDetail in invoiceData.RentInvoiceDataPerExtension)
            {
                RentInvoiceData value = extensionDetail.Value;
                // Charging starts on the day after the previous invoice or on the extension's
                // start day, whichever is later.
                int borrowStartDay = Math.Max(value.StartDay, invoiceData.DayOfPreviousInvoice + 1);
                // Both ends count. With the previous invoice on day 10, this invoice on day 17 and
                // a start day of 14, days are 17 - 14 + 1 = 4; a start day of 5 becomes 11 and
                // gives the full 7 days, matching the base rent count.
                int daysBorrowed = invoiceData.DayOfInvoice - borrowStartDay + 1;
                int extensionRentCost = value.DailyRentCost * daysBorrowed;

                // The key's Value is the extension id used to look up its localized name.
                string extensionName = ContentLocalization.Instance.ResolveExtensionProgressionNameById(extensionDetail.Key.Value);
                string formattedLine = FormatRentDescription(extensionName, daysBorrowed, value.DailyRentCost, extensionRentCost);

                details.AppendLine(formattedLine);

                // The returned sum lets AppendSummary add the extensions to the base rent.
                totalExtensionCost += extensionRentCost;
            }

            return totalExtensionCost;
        }

        private void AppendSummary(StringBuilder details, InvoiceData invoiceData, int totalExtensionCost)
        {
            // A rule of 60 dashes separates the lines from the total.
            string horizontalLine = new string('-', 60);

            const int dailyRentCost = 199;
            int daysSinceLastInvoice = invoiceData.DayOfInvoice - invoiceData.DayOfPreviousInvoice;
            int baseRentCost = dailyRentCost * daysSinceLastInvoice;

            // The total equals the printed base line plus every extension line: 1393 plus an
            // extension of 4 days at 250 gives 1393 + 1000 = 2393.
            int totalCost = totalExtensionCost + baseRentCost;

            string totalKey = "invoice.rent.description.total";
            string localizedTotal = LocalizationService.Instance.ResolveLocalizationKey(totalKey);
            string formattedTotalCost = BoldText.ApplyTo(Money.Instance.Format(totalCost));


            details.AppendLine(horizontalLine);
            details.AppendLine($"{localizedTotal} {formattedTotalCost}");
            details.AppendLine();
        }
    }
}
