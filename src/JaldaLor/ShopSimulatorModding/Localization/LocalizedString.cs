using System;
using System.Collections.Generic;
using Bewildered;

namespace JaldaLor.ShopSimulatorModding.Localization
{
    [Serializable]
    public class LocalizedString
    {
        // Language id to text.
        public UDictionary<int, string> texts;

        // Falls back to the first text when the language has none.
        public string ResolveWithLanguageId(int languageId)
        {
            if (texts.TryGetValue(languageId, out string text)) return text;
            foreach (string first in texts.Values) return first;
            return string.Empty;
        }
    }
}
