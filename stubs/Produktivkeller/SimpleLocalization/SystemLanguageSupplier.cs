// Stand-in for Produktivkeller.SimpleLocalization (outside toolkit): recognizes the system's language.
using System;
using System.Globalization;
using Produktivkeller.SimpleLocalization.Unity.Data;

namespace Produktivkeller.SimpleLocalization.Unity.Suppliers
{
    public static class SystemLanguageSupplier
    {
        /// <summary>
        /// "zh-CN" gives zh_CN, "en-US" gives en (no en_US); null when the language is not known.
        /// </summary>
        public static LanguageId? Recognize()
        {
            var culture = CultureInfo.CurrentUICulture;
            if (Enum.TryParse(culture.Name.Replace('-', '_'), out LanguageId full)) return full;
            if (Enum.TryParse(culture.TwoLetterISOLanguageName, out LanguageId language)) return language;
            return null;
        }
    }
}
