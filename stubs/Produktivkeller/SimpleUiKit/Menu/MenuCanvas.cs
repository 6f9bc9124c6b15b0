// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): the in-game menu; closed at start.
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;

namespace Produktivkeller.SimpleUiKit.Core.Menu
{
    public class MenuCanvas : SimpleUiElement
    {
        private void Awake()
        {
            HideImmediate();
        }

        public void Show()
        {
            FadeInFromLeft();
        }

        public void Close()
        {
            FadeOutToLeft();
        }
    }
}
