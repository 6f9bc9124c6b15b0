/*
 * Builds one comma-separated part of a requirements sentence, showing the current value against
 * the required one (optionally as money), with the current value colored by whether it meets the
 * requirement.
 */
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._description_builder;
using _scripts._by_scene._store._money;

namespace _scripts._by_scene._store._computer._description_builder
{
    public abstract class RequirementFormatter
    {
        /// <summary>
        /// isFirst is shared across calls by reference: the first part that produces text clears
        /// it, and every later part starts with a comma.
        /// </summary>
        public static string FormatRequirement(ref bool isFirst, int value, int requiredValue, string prefixKey, bool formatAsMoney = false)
        {
            // A requirement of zero or less yields nothing and leaves isFirst unchanged, so
            // skipped parts add no stray separator.
            if (requiredValue <= 0) return "";

            string result = "";

            if (!isFirst) result += ", ";
            isFirst = false;

            string prefix = LocalizationService.Instance.ResolveLocalizationKey(prefixKey);
            string valueFormatted = formatAsMoney ? Money.Instance.Format(value) : value.ToString();
            string requiredValueFormatted = formatAsMoney ? Money.Instance.Format(requiredValue) : requiredValue.ToString();

            // Example: value 3 and required 5 give a bold, colored 3, a slash and a bold 5; the
            // color call receives false because 3 < 5.
            string formattedValue = BoldText.ApplyTo(ColorText.Color(valueFormatted, value >= requiredValue)) + "/" + BoldText.ApplyTo(requiredValueFormatted);

            // The localized prefix is a format template, and its first placeholder receives the
            // value/required pair.
            result += string.Format(prefix, formattedValue);
            return result;
        }
    }
}
