/*
 * Marker UI element type that lets the post-loading panel be injected by type.
 */
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;

namespace _scripts._by_scene._scenario_selection
{
    public class ScenarioSelectionAfterLoading : SimpleUiElement { }
}
