/*
 * Zenject installer for the shop configuration scene. It binds seven components as singletons,
 * each found in the scene hierarchy, so that [Inject] fields such as those in ConfigurationSteps,
 * Logos and ShopNames receive these existing instances.
 */
using _scripts._by_scene._shop_configuration._color;
using _scripts._by_scene._shop_configuration._logo;
using _scripts._scene_transitions;
using Produktivkeller.SimpleLogging;
using Zenject;

namespace _scripts._by_scene._shop_configuration._installer
{
    public class ShopConfigurationInstaller : MonoInstaller
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        public override void InstallBindings()
        {
            Log.Debug("Installing Bindings ...");

            // FromComponentInHierarchy looks up an instance already placed in the scene rather
            // than creating a new one.
            Container.Bind<BackButton>().FromComponentInHierarchy().AsSingle();
            Container.Bind<ShopNameInputField>().FromComponentInHierarchy().AsSingle();
            Container.Bind<ConfigurationSteps>().FromComponentInHierarchy().AsSingle();
            Container.Bind<ConfigurationStepPanels>().FromComponentInHierarchy().AsSingle();
            Container.Bind<LogoPreview>().FromComponentInHierarchy().AsSingle();
            Container.Bind<ColorPreview>().FromComponentInHierarchy().AsSingle();
            Container.Bind<ShopNamePreview>().FromComponentInHierarchy().AsSingle();
        }
    }
}
