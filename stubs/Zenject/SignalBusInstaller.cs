// Stand-in for Zenject (outside library): binds the SignalBus. A container that already sees one
// (the project's) keeps it, so signals declared in a scene join the project's bus.
namespace Zenject
{
    public class SignalBusInstaller : Installer<SignalBusInstaller>
    {
        public override void InstallBindings()
        {
            if (!Container.HasBinding<SignalBus>())
            {
                Container.Bind<SignalBus>().AsSingle();
            }
        }
    }
}
