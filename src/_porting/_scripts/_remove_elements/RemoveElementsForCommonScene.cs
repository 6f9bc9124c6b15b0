using Platform;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimplePorting.Remove_Elements;
using Produktivkeller.SimpleUiKit.Core.Menu._scripts._main_menu;
using UnityEngine;

namespace _porting._scripts._remove_elements
{
    /// <summary>
    /// Removes the Discord and Quit buttons from the common scene's menu, and also the mod.io
    /// button when the user provider says mods are not allowed. It then asks the MenuButtons
    /// component to refresh itself after the removal.
    /// </summary>
    public class RemoveElementsForCommonScene : RemoveElementsForScene
    {
        private const string MenuButtons = "[2] UI/Canvas - Menu/Menu/Menu Buttons";
        
        public override void Remove()
        {
            RemoveElements.DestroyAtPath("[2] UI/Canvas - Menu/Menu/Menu Buttons/Menu Button - Discord");
            RemoveElements.DestroyAtPath("[2] UI/Canvas - Menu/Menu/Menu Buttons/Menu Button - Quit");
            // When no user provider exists, the mod.io button is kept.
            if (PlatformProvider<IUserProvider>.HasPlatformInstance
                && !PlatformProvider<IUserProvider>.PlatformInstance.AreModsAllowed())
            {
                RemoveElements.DestroyAtPath("[2] UI/Canvas - Menu/Menu/Menu Buttons/Menu Button - mod.io");
            }

            RefreshButtonsAfterOneFrame();
        }

        private void RefreshButtonsAfterOneFrame()
        {
            // The refresh is handed to a coroutine instead of running inline, since Unity's
            // Destroy only removes objects at the end of the frame. If the MenuButtons object
            // can't be found at that path, nothing is refreshed.
            StartCoroutine(Coroutines.InvokeAction(() =>
            {
                var menuButtonsGameObject = GameObject.Find(MenuButtons);
                if (menuButtonsGameObject)
                {
                    menuButtonsGameObject.GetComponent<MenuButtons>().AfterRemovingOneOrMoreMenuButtons();
                }
            }, 0));
        }
    }
}
