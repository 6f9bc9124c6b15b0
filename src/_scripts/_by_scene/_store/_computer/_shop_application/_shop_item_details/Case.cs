/*
 * Declares an empty UI element type based on SimpleUiElement, with no members of its own.
 */
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using JaldaLor.ShopSimulatorModding.Article;
using UnityEngine;
using UnityEngine.UI;

namespace _scripts._by_scene._store._computer._shop_application._shop_item_details
{
    public class Case : SimpleUiElement
    {
        
    }
}
