// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): a component that adapts to the screen's shape.
namespace Produktivkeller.SimpleUiKit.Responsive_Design.Scripts
{
    public interface IResponsive
    {
        void SwitchToResolutionNarrowerThan16To9();
        void SwitchToResolutionEqualOrWiderThan16To9();
    }
}
