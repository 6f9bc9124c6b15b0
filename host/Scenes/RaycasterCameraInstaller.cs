using Produktivkeller.SimpleTools.Raycaster;
using Produktivkeller.SimpleUiKit.Core.Camera;
using Zenject;

namespace Host
{
    /// <summary>
    /// The toolkit's bindings of its cameras, which none of the game's installers binds: the one that
    /// interaction rays are shot from (the player's raycast, furniture placing, the voice chat) and the
    /// UI camera (the pointers on screen).
    /// </summary>
    public class RaycasterCameraInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<RaycasterCamera>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<SimpleUiKitCamera>().FromComponentInHierarchy(true).AsSingle();
        }
    }
}
