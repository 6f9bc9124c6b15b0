/*
 * Binds the scene's DemoWelcomeScreen as one shared instance for injection, searching inactive
 * objects too. It also sets the main-menu rich presence while the bindings are installed.
 */
using _scripts._by_scene._common._rich_presence;
using _scripts._by_scene._start_screen._demo_welcome_screen;
using Zenject;

namespace _scripts._by_scene._start_screen._installer
{
    public class StartScreenInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<DemoWelcomeScreen>().FromComponentInHierarchy(true).AsSingle();
            RichPresenceOnSteam.ShowInMainMenu();
        }
    }
}
