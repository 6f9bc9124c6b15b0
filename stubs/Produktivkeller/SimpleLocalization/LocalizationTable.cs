// Stand-in for Produktivkeller.SimpleLocalization (outside toolkit): reads a language's table, a plain JSON
// object of key to text at <streaming assets>/Localization/<language>.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Produktivkeller.SimpleLocalization.Unity.Data;
using UnityEngine;

namespace Produktivkeller.SimpleLocalization
{
    public static class LocalizationTable
    {
        /// <summary>
        /// Null when no table is shipped for the language.
        /// </summary>
        public static Dictionary<string, string> Load(LanguageId languageId)
        {
            var path = Path.Combine(Application.streamingAssetsPath, "Localization", languageId + ".json");
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                : null;
        }
    }
}
