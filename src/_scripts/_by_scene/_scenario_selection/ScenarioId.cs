using Fusion;

namespace _scripts._by_scene._scenario_selection
{
    /// <summary>
    /// Names a scenario: its folder name and the source that its content is loaded from.
    /// </summary>
    public struct ScenarioId : INetworkStruct
    {
        public NetworkString<_128> id;
        public ContentSource contentSource;
    }
}
