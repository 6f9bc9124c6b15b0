/*
 * Builds the text shown when the shop level is too low for a loan. It names the provider and the
 * shop level that is required. Each call makes a new builder, and the text stays empty when
 * content localization or the provider is missing.
 */
using System.Text;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._localization;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using JaldaLor.ShopSimulatorModding.Loans;

namespace _scripts._by_scene._store._computer._loan_application._loan_description
{
    public class LoanUnavailableDescription
    {
        private StringBuilder _loanDescription;

        private LoanData _loanData;
        private ContentProvider _contentProvider;

        /// <summary>
        /// Stores the provider and loan data for the append step and returns whatever it added,
        /// which may be an empty string.
        /// </summary>
        public string BuildFromLoanItem(ContentProvider contentProvider, LoanData loanData)
        {
            _loanDescription = new StringBuilder();

            _loanData = loanData;
            _contentProvider = contentProvider;

            AppendUnavailableLoanMessage();

            return _loanDescription.ToString();
        }

        /// <summary>
        /// The resolved key strings are used as format templates. The "oh-no" line is used as
        /// resolved.
        /// </summary>
        private void AppendUnavailableLoanMessage()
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
            var oh = LocalizationService.Instance.ResolveLocalizationKey("loan.description.oh-no");
            var wontTrustYou =LocalizationService.Instance.ResolveLocalizationKey("loan.description.no-trust");
            var shopLevelUpgrade = LocalizationService.Instance.ResolveLocalizationKey("loan.description.level-up-shop");

            var localizedWontTrustYou = string.Format(wontTrustYou, BoldText.ApplyTo(companyName));
            // The required level is inserted as bold text, so a RequiredShopLevel of 3 appears as
            // a bold "3".
            var localizedYourNeedHigherShopLevel =
                string.Format(shopLevelUpgrade, BoldText.ApplyTo(_loanData.RequiredShopLevel.ToString()));

            // Layout is a leading blank line, then the three messages with blank lines between
            // them and no blank line at the end.
            _loanDescription.AppendLine();
            _loanDescription.AppendLine(oh);
            _loanDescription.AppendLine();
            _loanDescription.AppendLine(localizedWontTrustYou);
            _loanDescription.AppendLine();
            _loanDescription.AppendLine(localizedYourNeedHigherShopLevel);
        }
    }
}
