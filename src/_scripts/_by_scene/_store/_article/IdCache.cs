/*
 * Maps the string ids of articles and furniture to compact byte ids and back, through static
 * dictionaries that Fill and FillFurniture rebuild. Ids are handed out from 1 in order of the
 * sorted string ids, so the same set yields the same mapping whatever the input order, and 0 stays
 * free to mean no id. The extension methods read these dictionaries and return 0 or null when a
 * cache is not filled yet or the id is unknown. Limits caps how many items a scenario may have.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.Furniture;

namespace _scripts._by_scene._store._article
{
    public abstract class IdCache
    {
        public static Dictionary<string, byte> ArticleByteIdsByArticleStringIds;
        public static Dictionary<byte, string> ArticleStringIdsByArticleByteIds;

        public static void Fill(List<Article> articles)
        {
            // At most 254 articles are allowed, so ids run from 1 to 254 and nextId, which ends at
            // 255, never wraps to 0.
            if (articles.Count > Limits.ARTICLES_IN_SCENARIO)
            {
                throw new ArgumentException("The number of articles exceeds the allowed limit.");
            }

            // New dictionaries replace the old ones, so entries from an earlier scenario are
            // dropped rather than merged.
            ArticleByteIdsByArticleStringIds = new Dictionary<string, byte>();
            ArticleStringIdsByArticleByteIds = new Dictionary<byte, string>();

            byte nextId = 1;
            // Example: ids "c", "a" and "b" become a=1, b=2 and c=3. A repeated string id makes
            // Dictionary.Add throw an ArgumentException partway through, which leaves the caches
            // half filled.
            foreach (Article article in articles.OrderBy(a => a.GetId()))
            {
                ArticleByteIdsByArticleStringIds.Add(article.GetId(), nextId);
                ArticleStringIdsByArticleByteIds.Add(nextId, article.GetId());
                nextId++;
            }
        }

        public static Dictionary<string, byte> FurnitureByteIdsByFurnitureStringIds;
        public static Dictionary<byte, string> FurnitureStringIdsByFurnitureByteIds;

        public static void FillFurniture(List<Furniture> furniture)
        {
            // The furniture cap of 127 gives ids 1 to 127; apart from the cap, this method mirrors
            // Fill.
            if (furniture.Count > Limits.FURNITURE_IN_SCENARIO)
            {
                throw new ArgumentException("The number of furniture items exceeds the allowed limit.");
            }

            FurnitureByteIdsByFurnitureStringIds = new Dictionary<string, byte>();
            FurnitureStringIdsByFurnitureByteIds = new Dictionary<byte, string>();

            byte nextId = 1;
            foreach (Furniture f in furniture.OrderBy(f => f.GetId()))
            {
                FurnitureByteIdsByFurnitureStringIds.Add(f.GetId(), nextId);
                FurnitureStringIdsByFurnitureByteIds.Add(nextId, f.GetId());
                nextId++;
            }
        }
    }

    public static class IdParsingExtensionMethods
    {
        public static string ToArticleStringId(this byte b)
        {
            if (IdCache.ArticleStringIdsByArticleByteIds == null)
            {
                return null;
            }

            return !IdCache.ArticleStringIdsByArticleByteIds.ContainsKey(b)
                ? null
                : IdCache.ArticleStringIdsByArticleByteIds[b];
        }

        /// <summary>
        /// Returns 0, the unused id, for a missing cache, a null, empty or whitespace string, or an
        /// unknown id. Callers can test the result with IsValidArticleId.
        /// </summary>
        public static byte ToArticleByteId(this string s)
        {
            if (IdCache.ArticleByteIdsByArticleStringIds == null)
            {
                return 0;
            }

            if (string.IsNullOrWhiteSpace(s))
            {
                return 0;
            }

            return !IdCache.ArticleByteIdsByArticleStringIds.ContainsKey(s)
                ? (byte)0
                : IdCache.ArticleByteIdsByArticleStringIds[s];
        }

        /// <summary>
        /// True only for ids handed out by the last Fill, so 0 is never valid.
        /// </summary>
        public static bool IsValidArticleId(this byte b)
        {
            if (IdCache.ArticleStringIdsByArticleByteIds == null)
            {
                return false;
            }

            return IdCache.ArticleStringIdsByArticleByteIds.ContainsKey(b);
        }

        public static byte ToFurnitureByteId(this string s)
        {
            if (IdCache.FurnitureByteIdsByFurnitureStringIds == null)
            {
                return 0;
            }

            if (string.IsNullOrWhiteSpace(s))
            {
                return 0;
            }

            return !IdCache.FurnitureByteIdsByFurnitureStringIds.ContainsKey(s)
                ? (byte)0
                : IdCache.FurnitureByteIdsByFurnitureStringIds[s];
        }

        public static string ToFurnitureStringId(this byte b)
        {
            if (IdCache.FurnitureStringIdsByFurnitureByteIds == null)
            {
                return null;
            }

            return !IdCache.FurnitureStringIdsByFurnitureByteIds.ContainsKey(b)
                ? null
                : IdCache.FurnitureStringIdsByFurnitureByteIds[b];
        }
    }

    /// <summary>
    /// Count caps for scenarios and containers. IdCache checks only ARTICLES_IN_SCENARIO and
    /// FURNITURE_IN_SCENARIO.
    /// </summary>
    public abstract class Limits
    {
        public const int
            ARTICLES_IN_SCENARIO = 254;

        public const int FURNITURE_IN_SCENARIO = 127;
        public const int ARTICLES_IN_ARTICLE_BOX = 16;
        public const int ARTICLES_IN_SHELF_COMPARTMENT = 32;
        public const int ARTICLES_IN_CLICK_AND_COLLECT_BOX = 18;
        public const int ARTICLES_IN_CLICK_AND_COLLECT_ITEM = 6;
        public const int PRICE_CHANGES = 8;
        public const int ARTICLES_AT_CASH_REGISTER = 40;
        public const int EXTENSIONS_IN_SCENARIO = 8;
        public const int LICENCES_IN_SCENARIO = 40;
        public const int CUSTOMERS_AT_CASH_REGISTER = 3;
    }
}
