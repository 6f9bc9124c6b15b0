using _scripts._by_scene._common._menu;
using _scripts._by_scene._store._advertisement;
using _scripts._input;
using _scripts._save_system;
using _scripts._tools;
using Produktivkeller.SimpleLogging;
using Produktivkeller.SimpleSaveSystem.Lifecycle;
using Produktivkeller.SimpleUiKit.Core.Notifications;
using QFSW.QC;
using System.Reflection;
using Zenject;

namespace _scripts._by_scene._common._installer
{
    /// <summary>
    /// Zenject installer for services shared across scenes. FromComponentInHierarchy binds
    /// components that already exist in the scene hierarchy instead of creating new ones. AsSingle
    /// shares one instance per binding, and NonLazy creates that instance when the container is
    /// built, not on first injection.
    /// </summary>
    public class CommonInstaller : MonoInstaller
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        public override void InstallBindings()
        {
            Log.Debug("Installing Bindings ...");
            
            Container.Bind<QuantumConsole>().FromComponentInHierarchy().AsSingle();
            
            Container.Bind<InteractionBlocker>().AsSingle().NonLazy();
            Container.Bind<Notifications>().FromComponentInHierarchy().AsSingle();
            Container.Bind<RoomNameInMenu>().FromComponentInHierarchy().AsSingle();
            
            Container.Bind<CommonNotifications>().AsSingle().NonLazy();
            Container.Bind<ControllerMaps>().AsSingle().NonLazy();
            Container.Bind<TrackPlayTime>().FromComponentInHierarchy().AsSingle();
            Container.Bind<OpenUrlOnQuitInDemo>().FromComponentInHierarchy().AsSingle();
            Container.Bind<AnzuLifecycle>().FromComponentInHierarchy().AsSingle();

            // Persistence is bound only when no binding for it is visible yet. This leaves an
            // existing binding in place and avoids giving Persistence more than one match.
            if (!Container.HasBinding<Persistence>())
            {
                Container.Bind<Persistence>().AsSingle().NonLazy();
            }
        }
    }
}
