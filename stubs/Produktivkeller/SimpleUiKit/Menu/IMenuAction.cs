// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): what a menu button does; on the button's GameObject.
namespace Produktivkeller.SimpleUiKit.Core.Menu
{
    public interface IMenuAction
    {
        void Execute();
    }
}
