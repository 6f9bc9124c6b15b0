/*
 * Zenject installer for the connect screen. It binds one hierarchy instance each of the back
 * button, room number, connection-attempt parts, connect types, controller join icon and lobby, so
 * scene components like SessionTable and SessionTableRow can receive them through [Inject].
 */
using System.Reflection;
using _scripts._by_scene._connect_screen._connect_type;
using _scripts._by_scene._connect_screen._lobby;
using _scripts._scene_transitions;
using JetBrains.Annotations;
using Produktivkeller.SimpleLogging;
using Zenject;

namespace _scripts._by_scene._connect_screen._installer
{
    [UsedImplicitly]
    public class ConnectScreenInstaller : MonoInstaller
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        public override void InstallBindings()
        {
            Log.Debug("Installing Bindings ...");
            // FromComponentInHierarchy(true) also searches inactive objects. Each component
            // therefore binds even if its object starts disabled.
            Container.Bind<BackButton>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<RoomNumber>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<BeforeConnectionAttempt>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ConnectionAttempt>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ConnectionAttemptControlsFooter>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ConnectionAttemptTopBar>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ConnectTypes>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ControllerIconForJoiningInLobby>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<Lobby>().FromComponentInHierarchy(true).AsSingle();
        }
    }
}
