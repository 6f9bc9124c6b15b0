using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleTools.Raycaster;
using Produktivkeller.SimpleUiKit.Core.Menu;
using Produktivkeller.SimpleUiKit.Core.Settings.Common_Settings.Controller_Speed;
using Produktivkeller.SimpleUiKit.Core.Settings.Common_Settings.Mouse_Speed;
using Zenject;

namespace Host
{
    /// <summary>
    /// The toolkit's part of the project context: what the game's code injects but none of its own
    /// installers binds (input, menu canvas, localization, look speeds, the raycaster).
    /// </summary>
    public class HostInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<InputService>().AsSingle();
            Container.Bind<Raycaster>().AsSingle();
            Container.Bind<MenuCanvas>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<MouseSpeed>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ControllerSpeed>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ILocalizationService>().FromInstance(LocalizationService.Instance).AsSingle();
        }
    }
}
