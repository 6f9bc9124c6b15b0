/*
 * Installer for the host screen scene. After a debug log it binds seven scene components as single
 * instances found in the hierarchy, inactive objects included. This lets [Inject] fields, such as
 * those in HostScreen and BeforeConnectionAttempt, resolve MaximumPlayerCount, ConnectionAttempt
 * and the other connection components.
 */
using System.Reflection;
using _scripts._by_scene._connect_screen;
using _scripts._scene_transitions;
using Produktivkeller.SimpleLogging;
using Zenject;

namespace _scripts._by_scene._host_screen._installer
{
    public class HostScreenInstaller : MonoInstaller
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod()?.DeclaringType);

        public override void InstallBindings()
        {
            Log.Debug("Installing Bindings ...");

            Container.Bind<MaximumPlayerCount>().FromComponentInHierarchy(true).AsSingle();
            
            Container.Bind<BackButton>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<BeforeConnectionAttempt>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ConnectionAttempt>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ConnectionAttemptControlsFooter>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ConnectionAttemptTopBar>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<LetPlayersOnlyJoinWithRoomCode>().FromComponentInHierarchy(true).AsSingle();
        }
    }
}
