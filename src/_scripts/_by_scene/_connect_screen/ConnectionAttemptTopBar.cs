/*
 * Top bar of the connect screen that hides by fading out to the left.
 */
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;

namespace _scripts._by_scene._connect_screen
{
    public class ConnectionAttemptTopBar : SimpleUiElement
    {
        public void Hide()
        {
            FadeOutToLeft();
        }
    }
}
