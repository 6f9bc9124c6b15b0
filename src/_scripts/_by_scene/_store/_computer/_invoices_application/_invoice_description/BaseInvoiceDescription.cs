/*
 * Base for type-specific invoice descriptions. It adds a shared footer built from how many days
 * are left before the due day. If the invoice is due today or later, the footer gives a due-day
 * message and warns of a penalty of 20% of the amount due. If the due day has passed, it states
 * the total penalty so far and adds an emphasized reproach. All texts come from localization keys,
 * and subclasses supply the body through BuildFromInvoiceItem.
 */
using System.Text;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._invoices_application;
using _scripts._by_scene._store._invoices;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._time;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleLogging;

namespace _scripts._by_scene._store._computer._invoices_application._invoice_description
{
    public abstract class BaseInvoiceDescription : IInvoiceDescription
    {
        /// <summary>
        /// A constant false, so the debug log in AppendFooter is skipped unless this value is
        /// changed.
        /// </summary>
        private static readonly bool LogsEnabled = false;

        public abstract string BuildFromInvoiceItem(ContentProvider contentProvider, InvoiceData invoiceData);

        protected void AppendFooter(StringBuilder details, InvoiceData invoiceData)
        {
            var currentDay = Day.Instance.DayValue;
            // For example, due day 12 on day 10 gives 2 days left. Due day 10 on day 13 gives -3,
            // which takes the overdue branch.
            var daysLeft = invoiceData.DayDue - currentDay;
            if (LogsEnabled)
            {
                SLog.Debug($"Appending footer for invoice \n" +
                          $"Current Day: [{currentDay}]\n" +
                          $"Day Due: [{invoiceData.DayDue}]\n" +
                          $"Days Left: [{daysLeft}]\n");
            }

            var noteLocalizationKey = "invoice.rent.description.note";
            var noteKeyword = BoldText.ApplyTo(LocalizationService.Instance.ResolveLocalizationKey(noteLocalizationKey));

            if (daysLeft >= 0)
            {
                string dueInLocalizationKey;

                // 0 and 1 use their own phrases. For 2 or more days, the days-left phrase is
                // formatted with the count.
                if (daysLeft == 0)
                    dueInLocalizationKey = "invoice.rent.description.due-today";
                else if (daysLeft == 1)
                    dueInLocalizationKey = "invoice.rent.description.due-tomorrow";
                else
                    dueInLocalizationKey = "invoice.rent.description.days-left";

                // The flag passed to ColorText.Color is true only when 3 or more days are left.
                var highlightedDays = ColorText.Color(
                    BoldText.ApplyTo(string.Format(LocalizationService.Instance.ResolveLocalizationKey(dueInLocalizationKey), daysLeft)),
                    daysLeft >= 3
                );

                var paymentDueMessageLocalizationKey = "invoice.rent.description.payment-due-day-message";
                var paymentDue = string.Format(
                    LocalizationService.Instance.ResolveLocalizationKey(paymentDueMessageLocalizationKey),
                    highlightedDays
                );

                // Twenty percent of the amount in cents, with the fraction dropped. For example,
                // 1999 becomes 399.
                var penalty = (int)(invoiceData.AmountDue * 0.2);
                var penaltyWarningLocalizationKey = "invoice.rent.description.penalty-warning";
                var penaltyValue = BoldText.ApplyTo(ColorText.Color(Money.Instance.Format(penalty), false));
                var penaltyWarning = string.Format(
                    LocalizationService.Instance.ResolveLocalizationKey(penaltyWarningLocalizationKey),
                    noteKeyword,
                    penaltyValue
                );

                details.AppendLine(paymentDue);
                details.AppendLine();
                details.AppendLine(penaltyWarning);
            }
            else
            {
                // Always at least 1 here, because this branch runs only when daysLeft is negative.
                var daysOverdue = -daysLeft;
                var penaltyPerDay = (int)(invoiceData.AmountDue * 0.2);
                // The penalty grows by 20% of the amount each overdue day. For example, 5000 cents
                // and 3 days overdue give 3 × 1000 = 3000 cents.
                var totalPenalty = daysOverdue * penaltyPerDay;
                var overdueMessageLocalizationKey = "invoice.rent.description.overdue-message";
                var overdueTotal = BoldText.ApplyTo(ColorText.Negative(Money.Instance.Format(totalPenalty)));
                var overdueMessage = string.Format(
                    LocalizationService.Instance.ResolveLocalizationKey(overdueMessageLocalizationKey),
                    FormattedDaysPhrase(daysOverdue),
                    overdueTotal
                );

                var accusatoryMessageKey = "invoice.rent.description.accusatory-message";
                var accusatoryMessage = BoldText.ApplyTo(ColorText.Negative(LocalizationService.Instance.ResolveLocalizationKey(accusatoryMessageKey)));

                details.AppendLine(overdueMessage);
                details.AppendLine();
                details.AppendLine(accusatoryMessage);
            }
        }

        /// <summary>
        /// Counts above 1 use the plural phrase formatted with the count. Any other count, 0 or
        /// negative included, gets the singular phrase unformatted.
        /// </summary>
        protected string FormattedDaysPhrase(int daysCount)
        {
            var localizationKey = daysCount > 1 ? "invoice.description.multiple-days" : "invoice.description.single-day";
            var baseText = LocalizationService.Instance.ResolveLocalizationKey(localizationKey);
            return daysCount > 1 ? string.Format(baseText, daysCount) : baseText;
        }
    }
}
