// Stand-in for Zenject (outside library): an installer that is a plain object (not a component).
namespace Zenject
{
    public abstract class InstallerBase
    {
        public DiContainer Container { get; internal set; }

        public abstract void InstallBindings();
    }
}
