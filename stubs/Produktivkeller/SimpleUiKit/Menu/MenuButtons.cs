// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): the menu's buttons; a click on a button runs the
// IMenuAction components on that button's GameObject.
using Produktivkeller.SimpleUiKit.Core.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace Produktivkeller.SimpleUiKit.Core.Menu._scripts._main_menu
{
    public class MenuButtons : MonoBehaviour
    {
        private void Start()
        {
            foreach (var button in GetComponentsInChildren<Button>(true))
            {
                var buttonGameObject = button.gameObject;
                button.onClick.AddListener(() =>
                {
                    foreach (var menuAction in buttonGameObject.GetComponents<IMenuAction>()) menuAction.Execute();
                });
            }
        }

        /// <summary>
        /// The layout of the remaining buttons is the engine's; there is nothing to recompute here.
        /// </summary>
        public void AfterRemovingOneOrMoreMenuButtons()
        {
        }
    }
}
