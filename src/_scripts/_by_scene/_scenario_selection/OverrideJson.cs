/*
 * Holds a single public string field, scenario, and has no logic of its own.
 */
namespace _scripts._by_scene._scenario_selection
{
    public class OverrideJson
    {
        public string scenario;
    }
}
