/*
 * Builds a loan invoice's text in three parts: an introduction naming the lender in upper case
 * with the amount borrowed, interest rate, amount paid and amount left; a summary stating the
 * amount due; and the shared footer from the base class. BuildFromInvoiceItem resets the builder
 * and stores the provider, the invoice and a LoanCalculator in fields. The append helpers read
 * those fields, so they must run after that setup within the same call.
 */
using System.Text;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._invoices;
using _scripts._by_scene._store._invoices._cost_calculation;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._computer._invoices_application._invoice_description;
using JaldaLor.ShopSimulatorModding.Loans;

namespace _scripts._by_scene._store._computer._invoices_application._invoice_description
{
    public class LoanInvoiceDescription : BaseInvoiceDescription
    {
        /// <summary>
        /// Recreated on every build.
        /// </summary>
        private StringBuilder _loanInvoiceDescription;
        private InvoiceData _invoiceData;
        private LoanCalculator _loanCalculator;
        private ContentProvider _contentProvider;

        public override string BuildFromInvoiceItem(ContentProvider contentProvider, InvoiceData invoiceData)
        {
            _contentProvider = contentProvider;
            _loanInvoiceDescription = new StringBuilder();
            _invoiceData = invoiceData;

            // Calculator over the loan data from its start day; its paid and remaining amounts
            // feed the introduction.
            _loanCalculator = new LoanCalculator(_invoiceData.LoanData, _invoiceData.LoanData.StartDay);

            AppendIntroduction();
            AppendSummary();
            // The footer comes from the base class and is appended last.
            AppendFooter(_loanInvoiceDescription, invoiceData);

            return _loanInvoiceDescription.ToString();
        }

        private void AppendIntroduction()
        {
            // Without the content localization or the content provider, the introduction is left
            // out; the summary and footer are still written.
            if (!ContentLocalization.Instance || !_contentProvider) return;

            Loan loan = _contentProvider.GetLoanById(_invoiceData.LoanData.LoanId.Value);
            // An unknown loan id also skips the introduction.
            if (!loan) return;

            string provider = ContentLocalization.Instance.ResolveLoanProviderName(loan).ToUpper();

            string looksLikeTemplate = LocalizationService.Instance.ResolveLocalizationKey("invoice.rent.description.looks-like");
            string borrowedTemplate = LocalizationService.Instance.ResolveLocalizationKey("invoice.rent.description.youve-borrowed");
            string paidSoFarTemplate = LocalizationService.Instance.ResolveLocalizationKey("invoice.rent.description.so-far-paid");


            string line1 = string.Format(looksLikeTemplate, BoldText.ApplyTo(provider));
            // Interest is printed as its number followed by a percent sign, so 5 becomes 5%.
            string line2 = string.Format(borrowedTemplate, BoldText.ApplyTo(Money.Instance.Format(_invoiceData.LoanData.AmountInCents)), BoldText.ApplyTo(_invoiceData.LoanData.InterestRateInPercent.ToString() + "%"));
            string line3 = string.Format(paidSoFarTemplate, BoldText.ApplyTo(Money.Instance.Format(_loanCalculator.AmountPaid)), BoldText.ApplyTo(Money.Instance.Format(_loanCalculator.AmountLeftToPay)));

            // Layout: blank line, lender line, blank line, borrowed line, paid line, blank line.
            _loanInvoiceDescription.AppendLine();
            _loanInvoiceDescription.AppendLine(line1);
            _loanInvoiceDescription.AppendLine();
            _loanInvoiceDescription.AppendLine(line2);
            _loanInvoiceDescription.AppendLine(line3);
            _loanInvoiceDescription.AppendLine();
        }

        private void AppendSummary()
        {
            // The due amount is taken as stored on the invoice, not recomputed from the
            // calculator.
            int totalDue = _invoiceData.AmountDue;

            string owedTemplate = LocalizationService.Instance.ResolveLocalizationKey("invoice.rent.description.heres-what-you-owe");
            string totalDueTemplate = LocalizationService.Instance.ResolveLocalizationKey("invoice.rent.description.total-due");

            // Formatted with no arguments, so this template must not carry placeholders.
            string totalDueLine = string.Format(owedTemplate);
            // Holds the total-due sentence with the amount in bold; it is written after the owed
            // line.
            string footerLine = string.Format(totalDueTemplate, BoldText.ApplyTo(Money.Instance.Format(totalDue)));

            _loanInvoiceDescription.AppendLine(totalDueLine);
            _loanInvoiceDescription.AppendLine();
            _loanInvoiceDescription.AppendLine(footerLine);
            _loanInvoiceDescription.AppendLine();
        }
    }
}
