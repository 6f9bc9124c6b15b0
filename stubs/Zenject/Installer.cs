// Stand-in for Zenject (outside library): a plain installer that installs itself into a container.
namespace Zenject
{
    public abstract class Installer<TDerived> : InstallerBase where TDerived : Installer<TDerived>, new()
    {
        public static void Install(DiContainer container)
        {
            var installer = new TDerived { Container = container };
            installer.InstallBindings();
        }
    }
}
