/*
 * Marks a SimpleUiElement as the inner panel that Dialog finds and animates.
 */
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;

namespace _scripts._ui._dialog
{
    public class Window : SimpleUiElement
    {
        
    }
}
