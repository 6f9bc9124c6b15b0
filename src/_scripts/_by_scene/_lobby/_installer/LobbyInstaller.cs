/*
 * Installer for the lobby scene that binds nothing; InstallBindings only writes a debug line
 * through a logger for this class.
 */
using System.Reflection;
using Produktivkeller.SimpleLogging;
using Zenject;

namespace _scripts._by_scene._lobby._installer
{
    public class LobbyInstaller : MonoInstaller
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod()?.DeclaringType);

        public override void InstallBindings()
        {
            Log.Debug("Installing Bindings ...");
        }
    }
}
