/*
 * Turns game content into display text by building a dotted localization key from the current
 * scenario id, a content kind, the object's id and a field suffix, then asking the localization
 * service to resolve that key. Each resolver reads the id through GetId() or a public id field,
 * depending on the content type. The same scheme covers shop items, brands, licenses, extension
 * progressions, categories, loans, shelf types and workers. A separate extension method resolves
 * LocalizedString values directly with the service's current language.
 */
using _scripts._by_scene._store._progression;
using _scripts._sub_brand;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using JaldaLor.ShopSimulatorModding.License;
using JaldaLor.ShopSimulatorModding.Loans;
using JaldaLor.ShopSimulatorModding.Progression;
using JaldaLor.ShopSimulatorModding.Shelf;
using JaldaLor.ShopSimulatorModding.Shop;
using JaldaLor.ShopSimulatorModding.Worker;

namespace _scripts._by_scene._store._localization
{
    public class ContentLocalization : SingletonMonoBehaviour<ContentLocalization>
    {
        protected override void Initialize()
        {
        }

        protected override bool ShouldDestroyOnLoad()
        {
            return true;
        }

        public string ResolveShopItemName(IShopItem shopItem)
        {
            // The key layout is scenario id, kind, id, then suffix; for an item with id apple
            // under scenario X, the key is X.shop-item.apple.name.
            return LocalizationService.Instance.ResolveLocalizationKey(SubBrandProvider.ScenarioId + ".shop-item." +
                                                                       shopItem.GetId() + ".name");
        }

        public string ResolveShopItemBrandName(ShopItemBrand shopItemBrand)
        {
            // Brands use their own shop-item-brand kind segment, so a brand key can never equal a
            // shop item key, even when both have the same id.
            return LocalizationService.Instance.ResolveLocalizationKey(SubBrandProvider.ScenarioId +
                                                                       ".shop-item-brand." + shopItemBrand.GetId() +
                                                                       ".name");
        }

        public string ResolveShopItemDescription(IShopItem shopItem)
        {
            // Shares the shop-item key prefix with ResolveShopItemName and differs only in the
            // description suffix.
            return LocalizationService.Instance.ResolveLocalizationKey(SubBrandProvider.ScenarioId + ".shop-item." +
                                                                       shopItem.GetId() + ".description");
        }

        public string ResolveLicenseName(License license)
        {
            // License name and description share the same license prefix and differ only in their
            // last segment.
            return LocalizationService.Instance.ResolveLocalizationKey(SubBrandProvider.ScenarioId + ".license." +
                                                                       license.GetId() + ".name");
        }

        public string ResolveLicenseDescription(License license)
        {
            return LocalizationService.Instance.ResolveLocalizationKey(SubBrandProvider.ScenarioId + ".license." +
                                                                       license.GetId() + ".description");
        }

        public string ResolveExtensionProgressionName(ExtensionProgression extensionProgression)
        {
            return LocalizationService.Instance.ResolveLocalizationKey(SubBrandProvider.ScenarioId +
                                                                       ".extension-progression." +
                                                                       extensionProgression.GetId() + ".name");
        }

        public string ResolveExtensionProgressionNameById(string id)
        {
            // The id is resolved to a progression first, so the result depends on that lookup
            // returning an object for the id.
            var extensionProgression = ExtensionProgressionInStore.GetExtensionProgression(id);
            return ResolveExtensionProgressionName(extensionProgression);
        }

        public string ResolveExtensionProgressionDescription(ExtensionProgression extensionProgression)
        {
            return LocalizationService.Instance.ResolveLocalizationKey(SubBrandProvider.ScenarioId +
                                                                       ".extension-progression." +
                                                                       extensionProgression.GetId() + ".description");
        }

        public string ResolveShopCategoryName(ShopCategory shopCategory)
        {
            // Shop categories, license categories, loans and shelf types read the public id field
            // instead of calling GetId().
            return LocalizationService.Instance.ResolveLocalizationKey(SubBrandProvider.ScenarioId +
                                                                       ".shop-category." + shopCategory.id + ".name");
        }

        public string ResolveLicenseCategoryName(LicenseCategory licenseCategory)
        {
            return LocalizationService.Instance.ResolveLocalizationKey(SubBrandProvider.ScenarioId +
                                                                       ".license-category." + licenseCategory.id +
                                                                       ".name");
        }

        public string ResolveLoanName(Loan loan)
        {
            return LocalizationService.Instance.ResolveLocalizationKey(SubBrandProvider.ScenarioId + ".loan." +
                                                                       loan.id + ".name");
        }

        public string ResolveLoanProviderName(Loan loan)
        {
            // Loans have a second key on the same loan prefix, ending in provider-name instead of
            // name.
            return LocalizationService.Instance.ResolveLocalizationKey(SubBrandProvider.ScenarioId + ".loan." +
                                                                       loan.id + ".provider-name");
        }

        public string ResolveShelfTypeName(ShelfType shelfType)
        {
            return LocalizationService.Instance.ResolveLocalizationKey(SubBrandProvider.ScenarioId + ".shelf-type." +
                                                                       shelfType.id + ".name");
        }
        
        public string ResolveWorkerName(Worker worker)
        {
            // Worker keys follow the same pattern, using the worker kind and GetId().
            return LocalizationService.Instance.ResolveLocalizationKey(SubBrandProvider.ScenarioId + ".worker." +
                                                                       worker.GetId() + ".name");
        }

        public string ResolveWorkerDescription(Worker worker)
        {
            return LocalizationService.Instance.ResolveLocalizationKey(SubBrandProvider.ScenarioId + ".worker." +
                                                                       worker.GetId() + ".description");
        }
    }

    public static class LocalizedStringExtensionMethods
    {
        /// <summary>
        /// Skips key building entirely: the LocalizedString resolves itself for the language the
        /// service currently reports, passed as that language's integer value.
        /// </summary>
        public static string Localize(this JaldaLor.ShopSimulatorModding.Localization.LocalizedString localizedString)
        {
            return localizedString.ResolveWithLanguageId((int)SingletonMonoBehaviour<LocalizationService>.Instance.CurrentLanguageId);
        }
    }
}
