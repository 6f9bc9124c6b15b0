/*
 * Installer for the game mode selection scene. It logs a debug line, then binds the BackButton
 * found in the scene hierarchy, inactive objects included, as one shared instance.
 */
using System.Reflection;
using _scripts._scene_transitions;
using Produktivkeller.SimpleLogging;
using Zenject;

namespace _scripts._by_scene._game_mode_selection._installer
{
    public class GameModeSelectionInstaller : MonoInstaller
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod()?.DeclaringType);

        public override void InstallBindings()
        {
            Log.Debug("Installing Bindings ...");

            Container.Bind<BackButton>().FromComponentInHierarchy(true).AsSingle();
        }
    }
}
