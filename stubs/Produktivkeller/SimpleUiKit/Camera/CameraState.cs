// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): where a target is seen from the camera.
namespace Produktivkeller.SimpleUiKit.Core.Visibility
{
    public enum CameraState
    {
        None,
        InFrontAndInSight,
        InFrontButOutOfSight,
        BehindCamera
    }
}
