/*
 * Zenject installer for the connect-or-host screen, binding its back button for injection.
 */
using System.Reflection;
using _scripts._scene_transitions;
using JetBrains.Annotations;
using Produktivkeller.SimpleLogging;
using Zenject;

namespace _scripts._by_scene._connect_or_host_screen._installer
{
    [UsedImplicitly]
    public class ConnectOrHostScreenInstaller : MonoInstaller
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        public override void InstallBindings()
        {
            Log.Debug("Installing Bindings ...");
            // FromComponentInHierarchy(true) also finds the component on inactive objects, and
            // AsSingle shares that one instance with every injection point.
            Container.Bind<BackButton>().FromComponentInHierarchy(true).AsSingle();
        }
    }
}
