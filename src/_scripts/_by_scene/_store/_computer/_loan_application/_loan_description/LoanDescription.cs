/*
 * Builds the offer text for a loan the player can take. It is made of an introduction naming the
 * provider, a middle part with the interest rate, the amount and the provider name, and a payment
 * details footer. Each call rebuilds the text from scratch in a new StringBuilder. The
 * introduction and middle part are skipped when content localization or the provider is missing.
 * The footer is always added.
 */
using System;
using System.Text;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using JaldaLor.ShopSimulatorModding.Loans;

namespace _scripts._by_scene._store._computer._loan_application._loan_description
{
    public class LoanDescription
    {
        private StringBuilder _loanDescription;

        private LoanData _loanData;

        private _loans.ActiveLoan _activeLoan;
        private ContentProvider _contentProvider;

        /// <summary>
        /// The three parts run in a fixed order and each adds its own trailing blank lines. Even
        /// without the content services the result still contains the footer.
        /// </summary>
        public string BuildFromLoanItem(ContentProvider contentProvider, LoanData loanData)
        {
            _loanDescription = new StringBuilder();

            _loanData = loanData;
            _contentProvider = contentProvider;

            AppendIntroduction();

            AppendMiddlePart();

            AppendFooter();

            return _loanDescription.ToString();
        }

        /// <summary>
        /// The upper-cased provider name goes into the "dont-worry" template, which is placed after
        /// the plain introduction line.
        /// </summary>
        private void AppendIntroduction()
        {
            var hasContentLocalization = ContentLocalization.Instance != null;
            var hasContentProvider = _contentProvider != null;
            var hasAdditionalInformationAboutLoan = hasContentLocalization && hasContentProvider;
            if (!hasAdditionalInformationAboutLoan)
            {
                return;
            }

            var loan = _contentProvider.GetLoanById(_loanData.LoanId.Value);
            var companyName = ContentLocalization.Instance.ResolveLoanProviderName(loan).ToUpper();
            var intro = LocalizationService.Instance.ResolveLocalizationKey("loan.description.feeling-strapped-for-cash");
            var dontWorryTemplate = LocalizationService.Instance.ResolveLocalizationKey("loan.description.dont-worry");

            var dontWorryMessage = string.Format(dontWorryTemplate, BoldText.ApplyTo(companyName));

            _loanDescription.AppendLine();
            _loanDescription.AppendLine(intro);
            _loanDescription.AppendLine();
            _loanDescription.AppendLine(dontWorryMessage);
            _loanDescription.AppendLine();
        }

        /// <summary>
        /// The loan is resolved again here, so this part does not depend on the introduction having
        /// run.
        /// </summary>
        private void AppendMiddlePart()
        {
            var hasContentLocalization = ContentLocalization.Instance != null;
            var hasContentProvider = _contentProvider != null;
            var hasAdditionalInformationAboutLoan = hasContentLocalization && hasContentProvider;
            if (!hasAdditionalInformationAboutLoan)
            {
                return;
            }

            var loan = _contentProvider.GetLoanById(_loanData.LoanId.Value);
            var companyName = ContentLocalization.Instance.ResolveLoanProviderName(loan).ToUpper();
            var continueInfo =
                LocalizationService.Instance.ResolveLocalizationKey("loan.description.incredible-interest-rate");
            var plannedPaymentsStart = LocalizationService.Instance.ResolveLocalizationKey("loan.description.borrow-generous");
            var secondHalfOfPlannedPaymentsStart = LocalizationService.Instance.ResolveLocalizationKey("loan.description.here-are-details");

            // The interest rate is shown as a bold percentage. For example, 12 becomes "12%".
            var localizedContinueInfo =
                string.Format(continueInfo, BoldText.ApplyTo(_loanData.InterestRateInPercent + "%"));
            // The amount in cents is formatted as money and comes first, followed by the provider
            // name, both in bold.
            var localizedPlannedPaymentsStart = string.Format(plannedPaymentsStart,
                BoldText.ApplyTo(Money.Instance.Format(_loanData.AmountInCents)),
                BoldText.ApplyTo(companyName));
            // This line is used as resolved, with no placeholders, and is only made bold.
            var localizedSecondHalfOfPlannedPaymentsStart =
                BoldText.ApplyTo(secondHalfOfPlannedPaymentsStart);

            _loanDescription.AppendLine(localizedContinueInfo);
            _loanDescription.AppendLine();
            _loanDescription.AppendLine(localizedPlannedPaymentsStart);
            _loanDescription.AppendLine();
            _loanDescription.AppendLine(localizedSecondHalfOfPlannedPaymentsStart);
            _loanDescription.AppendLine();
        }

        /// <summary>
        /// Uses a rent invoice localization key with the fixed values 10 and 1, which do not depend
        /// on the loan. It is resolved through LocalizationService with no availability check.
        /// </summary>
        private void AppendFooter()
        {
            var paymentDetails =
                string.Format(
                    LocalizationService.Instance.ResolveLocalizationKey("invoice.rent.description.payment-details"),
                    BoldText.ApplyTo(10.ToString()),
                    BoldText.ApplyTo(1.ToString())
                );
            _loanDescription.AppendLine(paymentDetails);
            _loanDescription.AppendLine();
        }
    }
}
