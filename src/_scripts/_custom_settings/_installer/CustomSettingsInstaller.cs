/*
 * A Zenject installer that binds existing scene components for the custom settings, one shared
 * instance each, and a newly constructed GdprUtility.
 */
using System.Reflection;
using _modules._simple_fusion._scripts._settings._multi_player_region;
using _scripts._custom_settings._ad_consent;
using _scripts._custom_settings._cash_register_camera_speed;
using _scripts._custom_settings._cash_register_fov;
using _scripts._custom_settings._currency;
using Produktivkeller.SimpleLogging;
using Zenject;

namespace _scripts._custom_settings._installer
{
    public class CustomSettingsInstaller: MonoInstaller
    {
        /// <summary>
        /// The logger is named after this class through reflection on the running method.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        
        public override void InstallBindings()
        {
            Log.Debug("Installing Bindings ...");
            // FromComponentInHierarchy searches the context's hierarchy for an existing component,
            // so each of these must be present in the scene.
            Container.Bind<MultiPlayerRegion>().FromComponentInHierarchy().AsSingle();
            Container.Bind<Currency>().FromComponentInHierarchy().AsSingle();
            Container.Bind<AdConsent>().FromComponentInHierarchy().AsSingle();
            Container.Bind<CashRegisterFov>().FromComponentInHierarchy().AsSingle();
            Container.Bind<CashRegisterCameraSpeed>().FromComponentInHierarchy().AsSingle();
            // FromNew lets Zenject construct GdprUtility and fill its injected AnzuLifecycle
            // field, so that type must be resolvable from this container or a parent.
            Container.Bind<GdprUtility>().FromNew().AsSingle();
        }
    }
}
