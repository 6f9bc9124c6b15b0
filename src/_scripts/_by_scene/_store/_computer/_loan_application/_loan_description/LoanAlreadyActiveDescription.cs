/*
 * Builds the description text for a loan the player already holds. It states that another loan
 * cannot be taken, and then gives the amount borrowed with its interest, the amount paid so far,
 * the amount still owed, and the next payment with its due day. The payment figures come from a
 * LoanCalculator built from the loan data and its start day. All amounts go through
 * Money.Instance.Format, and the inserted values are wrapped in bold.
 */
using System.Text;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._invoices._cost_calculation;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using JaldaLor.ShopSimulatorModding.Loans;

namespace _scripts._by_scene._store._computer._loan_application._loan_description
{
    public class LoanAlreadyActiveDescription
    {
        private StringBuilder _loanDescription;

        private LoanData _loanData;
        private LoanCalculator _calculator;

        private ContentProvider _contentProvider;

        /// <summary>
        /// Each call replaces the builder and the stored loan data, so no text from an earlier
        /// build carries over. The result is an empty string when content localization or the
        /// provider is missing.
        /// </summary>
        public string BuildFromLoanItem(ContentProvider contentProvider, LoanData loanData)
        {
            _loanDescription = new StringBuilder();

            _loanData = loanData;
            _contentProvider = contentProvider;

            // The calculator starts from the loan's own StartDay and supplies AmountPaid,
            // AmountLeftToPay, NextPaymentAmount and NextDueDay for the text below.
            _calculator = new LoanCalculator(_loanData, loanData.StartDay);

            AppendActiveLoanMessage();

            return _loanDescription.ToString();
        }

        private void AppendActiveLoanMessage()
        {
            // Without both the content localization singleton and a provider, the loan and
            // provider name cannot be resolved, so nothing is appended.
            var hasContentLocalization = ContentLocalization.Instance != null;
            var hasContentProvider = _contentProvider != null;
            var hasAdditionalInformationAboutLoan = hasContentLocalization && hasContentProvider;
            if (!hasAdditionalInformationAboutLoan)
            {
                return;
            }

            var loan = _contentProvider.GetLoanById(_loanData.LoanId.Value);
            // The provider name is upper-cased before it is inserted. For example, "first loans"
            // becomes "FIRST LOANS".
            var companyName = ContentLocalization.Instance.ResolveLoanProviderName(loan).ToUpper();
            var youBorrowedTemplate =
                LocalizationService.Instance.ResolveLocalizationKey("loan.description.you-borrowed");
            var amountPaidSofar =
                LocalizationService.Instance.ResolveLocalizationKey("loan.description.invoiced-so-far");
            var amountLeftToPay = LocalizationService.Instance.ResolveLocalizationKey("loan.description.still-owe");
            var nextPaymentTemplate =
                LocalizationService.Instance.ResolveLocalizationKey("loan.description.your-next-payment");
            var gotLoanTemplate =
                LocalizationService.Instance.ResolveLocalizationKey("loan.description.already-got-loan");
            var cannotTakeAnother =
                LocalizationService.Instance.ResolveLocalizationKey("loan.description.cannot-take-another");

            // The interest rate is turned into text with a percent sign, so an
            // InterestRateInPercent of 5 appears as a bold "5%".
            var youBorrowed =
                string.Format(
                    youBorrowedTemplate,
                    BoldText.ApplyTo(Money.Instance.Format(_loanData.AmountInCents)),
                    BoldText.ApplyTo(_loanData.InterestRateInPercent + "%"));

            var amountPaid = string.Format(amountPaidSofar,
                BoldText.ApplyTo(Money.Instance.Format(_calculator.AmountPaid)));
            var amountLeft = string.Format(amountLeftToPay,
                BoldText.ApplyTo(Money.Instance.Format(_calculator.AmountLeftToPay)));
            var nextPayment = string.Format(nextPaymentTemplate,
                BoldText.ApplyTo(Money.Instance.Format(_calculator.NextPaymentAmount)),
                BoldText.ApplyTo(_calculator.NextDueDay.ToString()));

            var yourAlreadyGotLoanMessage = string.Format(gotLoanTemplate, BoldText.ApplyTo(companyName));
            // This template has no placeholders, so it is formatted without arguments.
            var cannotTakeAnotherLoanMessage = string.Format(cannotTakeAnother);
            // Layout is a blank line, two bold coloured warning lines, and then the borrowed line,
            // the paid and owed lines, and the next payment, each group set apart by a blank line.
            _loanDescription.AppendLine();
            _loanDescription.AppendLine((BoldText.ApplyTo(ColorText.Color(yourAlreadyGotLoanMessage))));
            _loanDescription.AppendLine((BoldText.ApplyTo(ColorText.Color(cannotTakeAnotherLoanMessage))));
            _loanDescription.AppendLine();
            _loanDescription.AppendLine(youBorrowed);
            _loanDescription.AppendLine();
            _loanDescription.AppendLine(amountPaid);
            _loanDescription.AppendLine(amountLeft);
            _loanDescription.AppendLine();
            _loanDescription.AppendLine(nextPayment);
        }
    }
}
