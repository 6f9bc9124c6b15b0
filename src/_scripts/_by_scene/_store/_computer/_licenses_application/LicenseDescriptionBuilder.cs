/*
 * Builds the rich-text description for a license. It starts with the license's localized
 * description, then lists the articles and furniture it unlocks, then a requirements section that
 * sets current progress against each requirement. Build nests the calls, so the unlock lists
 * always come before the requirements. Progress is read from the Day and Statistics singletons at
 * call time. The returned string is therefore a snapshot and has to be rebuilt when those values
 * change. A single isFirst flag, passed by ref through every requirement call in turn, decides
 * where blank-line separators go.
 */
using System.Collections.Generic;
using System.Linq;
using Bewildered;
using Fusion;
using ModestTree;
using Produktivkeller.SimpleLocalization.Unity.Core;
using JaldaLor.ShopSimulatorModding.License;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._description_builder;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._statistics;
using _scripts._by_scene._store._time;
using UnityEngine;
using static System.String;

namespace _scripts._by_scene._store._computer._licenses_application
{
    
    public static class LicenseDescriptionBuilder
    {
        public static string Build(License license, ContentProvider contentProvider, ContentLocalization
            contentLocalization)
        {
            // The inner call runs first on the localized description plus a newline, and
            // AddRequirements then appends to its result.
            return AddRequirements(
                AddThingsThatThisLicenseUnlocks(
                    "" + contentLocalization.ResolveLicenseDescription(license) + "\n", contentLocalization,
                    license.GetArticleList(), license.GetFurnitureList()), license, contentProvider,
                contentLocalization);
        }

        private static string AddRequirements(string description, License license, ContentProvider contentProvider,
            ContentLocalization contentLocalization)
        {
            description += "\n\n";
            description += Bold(LocalizationService.Instance.ResolveLocalizationKey(
                "license-application.details.requirements")) + "\n\n";
            
            // The same flag is threaded by ref through every formatter call below, so the order of
            // these calls is the order of the blocks in the text. The local overload clears the
            // flag only when it actually prints a block.
            var isFirst = true;

            description += RequirementFormatter.FormatRequirement(ref isFirst, Day.Instance.DayValue, license.GetRequiredMinimumDay(),
                "license-application.details.requirements.day");
            
            // A single snapshot is taken so that every statistics requirement below is compared
            // against the same set of values.
            var statisticsSnapshot = Statistics.Instance.GetCompleteStatisticsSnapshot();

            description += RequirementFormatter.FormatRequirement(ref isFirst, statisticsSnapshot.ScannedArticles,
                license.GetRequiredScannedArticles(),
                "license-application.details.requirements.scanned-articles");
            
            // Levels are shown counted from one, so a shop with zero level-ups is compared as
            // level 1.
            description += RequirementFormatter.FormatRequirement(ref isFirst, statisticsSnapshot.ShopLevelUps + 1,
                license.GetRequiredShopLevel(),
                "license-application.details.requirements.shop-level");
            
            description += RequirementFormatter.FormatRequirement(ref isFirst, statisticsSnapshot.Income,
                license.GetRequiredIncome(),
                "license-application.details.requirements.income", true);
            
            description += RequirementFormatter.FormatRequirement(ref isFirst, statisticsSnapshot.CardPayments,
                license.GetRequiredCardPayments(),
                "license-application.details.requirements.card-payments");

            description += RequirementFormatter.FormatRequirement(ref isFirst, statisticsSnapshot.CashPayments,
                license.GetRequiredCashPayments(),
                "license-application.details.requirements.cash-payments");
            
            description += RequirementFormatter.FormatRequirement(ref isFirst, statisticsSnapshot.ChangeGiven,
                license.GetRequiredChangeGiven(),
                "license-application.details.requirements.change-given", true);
            
            description += RequirementFormatter.FormatRequirement(ref isFirst, statisticsSnapshot.AdvertisementEarnings,
                license.GetRequiredAdvertisementEarnings(),
                "license-application.details.requirements.advertisement-earnings",
                true);
            
            description += RequirementFormatter.FormatRequirement(ref isFirst, statisticsSnapshot.Customers,
                license.GetRequiredServedCustomers(),
                "license-application.details.requirements.served-customers");

            // Per-item requirements are dictionaries rather than single numbers, so they go
            // through the local overload. The flag selects furniture lookup here.
            description += FormatRequirement(ref isFirst, statisticsSnapshot.FurnitureInShop,
                license.GetRequiredFurniture(),
                "license-application.details.requirements.furniture-in-shop",
                contentProvider, contentLocalization, true);

            // The same overload with the article flag set, so names and ids are resolved as
            // articles.
            description += FormatRequirement(ref isFirst, statisticsSnapshot.SoldArticles,
                license.GetRequiredSoldArticles(),
                "license-application.details.requirements.sold-articles",
                contentProvider, contentLocalization, false, true);

            return description;
        }

        private static string AddThingsThatThisLicenseUnlocks(string description, ContentLocalization contentLocalization,
            List<JaldaLor.ShopSimulatorModding.Article.Article> articleList, List<JaldaLor.ShopSimulatorModding.Furniture.Furniture> furnitureList)
        {
            // An empty list adds no heading at all. The same holds for furniture below.
            if (articleList.Count > 0)
            {
                description += "\n" + Bold(LocalizationService.Instance.ResolveLocalizationKey(
                                         "license-application.details.articles")) + " " +
                               Join(", ", articleList.Select(contentLocalization.ResolveShopItemName));
            }

            if (furnitureList.Count > 0)
            {
                description += "\n" + Bold(LocalizationService.Instance.ResolveLocalizationKey(
                                         "license-application.details.furniture")) + " "
                               + Join(", ", furnitureList.Select(contentLocalization.ResolveShopItemName));
            }

            // The closing newline ends the unlock section. AddRequirements then adds two more
            // newlines before its heading.
            description += "\n";
            return description;
        }

        /// <summary>
        /// Returns an empty string without touching isFirst when nothing is required. Otherwise it
        /// writes the heading and then one "name (current/required)" entry per required id,
        /// separated by commas. The current count comes from the networked dictionary keyed by the
        /// item's byte id and falls back to 0 when the id is absent. For example, a requirement of
        /// 5 with 3 present gives "Name (3/5)" with both numbers bold, and the 3 is coloured by
        /// ColorText with the met flag false because 3 &gt;= 5 fails.
        /// </summary>
        private static string FormatRequirement(ref bool isFirst, NetworkDictionary<byte, int> current,
            UDictionary<string, int> required, string localizationKey, ContentProvider contentProvider,
            ContentLocalization contentLocalization, bool isFurniture = false, bool isArticle = false)
        {
            if (required.IsEmpty()) return "";

            var tString = "";
            if (!isFirst) tString += "\n\n";
            isFirst = false;
            tString += LocalizationService.Instance.ResolveLocalizationKey(localizationKey) + " ";

            var firstItem = true;
            foreach (var (reqName, reqCount) in required)
            {
                var shopItem = Get(reqName, contentProvider, isFurniture, isArticle);

                var name = contentLocalization.ResolveShopItemName(shopItem);

                var curCount = 0;
                // When neither flag is set, the byte id stays 0 and that key is the one looked up.
                byte byteId = 0;
                if (isFurniture) byteId = reqName.ToFurnitureByteId();
                if (isArticle) byteId = reqName.ToArticleByteId();

                if (current.TryGet(byteId, out var count))
                {
                    curCount = count;
                }

                var itemRequirement = name + " (" + Bold(ColorText.Color(curCount, curCount >= reqCount)) + "/" +
                                      Bold("" + reqCount) + ")";

                if (!firstItem)
                {
                    tString += ", ";
                }

                tString += itemRequirement;
                firstItem = false;
            }

            return tString;
        }

        /// <summary>
        /// Chooses the lookup by flag: furniture wins if both flags are set, and null is returned
        /// if neither is.
        /// </summary>
        private static JaldaLor.ShopSimulatorModding.Shop.IShopItem Get(string id, ContentProvider contentProvider, bool isFurniture,
            bool isArticle)
        {
            if (isFurniture) return contentProvider.GetFurniture(id);
            if (isArticle) return contentProvider.GetArticle(id);
            return null;
        }

        /// <summary>
        /// Wraps text in TextMeshPro bold tags.
        /// </summary>
        private static string Bold(string text)
        {
            return "<b>" + text + "</b>";
        }
    }
}
