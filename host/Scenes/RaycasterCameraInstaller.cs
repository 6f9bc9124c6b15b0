using Produktivkeller.SimpleTools.Raycaster;
using Zenject;

namespace Host
{
    /// <summary>
    /// The toolkit's binding of the camera that interaction rays are shot from (the player's
    /// raycast, furniture placing, the voice chat), which none of the game's installers binds.
    /// </summary>
    public class RaycasterCameraInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<RaycasterCamera>().FromComponentInHierarchy(true).AsSingle();
        }
    }
}
