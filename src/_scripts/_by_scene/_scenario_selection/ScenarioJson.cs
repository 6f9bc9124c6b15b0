/*
 * Shape of a scenario.json file as Newtonsoft.Json reads it: per-language texts keyed by
 * LanguageId, an expected play time and two flags.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleLocalization.Unity.Data;
using Produktivkeller.SimpleLocalization.Unity.Suppliers;
using UnityEngine.Events;

namespace _scripts._by_scene._scenario_selection
{
    public class ScenarioJson
    {
        public Dictionary<LanguageId, string> name;
        public Dictionary<LanguageId, string> description;
        public Dictionary<LanguageId, string> credits;
        
        public float expectedPlayTime;
        
        public bool builtInLocalization;
        public bool comingSoon;
    }
}
