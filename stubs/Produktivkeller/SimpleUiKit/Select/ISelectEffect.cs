// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): a visual reaction of a Selectable to being selected.
namespace Produktivkeller.SimpleUiKit.Core.Select.Effects
{
    public interface ISelectEffect
    {
        void Select();
        void SelectImmediate();
        void Deselect();
        void DeselectImmediate();
    }
}
