/*
 * Empty subclass of SimpleUiElement that gives the scenario loading hint its own component type.
 */
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;

namespace _scripts._by_scene._scenario_selection
{
    public class LoadingScenariosHint : SimpleUiElement
    {
        
    }
}
