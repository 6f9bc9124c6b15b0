/*
 * Binds the back button, the loading hint, the post-loading panel, the card list and the thumbnail
 * as single shared instances, so ScenarioSelection and ScenarioCards can receive them through
 * Inject. Each bind looks up an existing component in the scene hierarchy, so each of these
 * components must be present in the scene.
 */
using System.Reflection;
using Produktivkeller.SimpleLogging;
using Zenject;

namespace _scripts._by_scene._scenario_selection._installer
{
    public class ScenarioSelectionInstaller : MonoInstaller
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        
        public override void InstallBindings()
        {
            Log.Debug("Installing Bindings ...");
            
            Container.Bind<_scene_transitions.BackButton>().FromComponentInHierarchy().AsSingle();
            Container.Bind<LoadingScenariosHint>().FromComponentInHierarchy().AsSingle();
            Container.Bind<ScenarioSelectionAfterLoading>().FromComponentInHierarchy().AsSingle();
            Container.Bind<ScenarioCards>().FromComponentInHierarchy().AsSingle();
            Container.Bind<ScenarioThumbnail>().FromComponentInHierarchy().AsSingle();
        }
    }
}
