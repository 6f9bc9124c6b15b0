/*
 * Registers the networking module's scene components and signals with the dependency container.
 * Each manager is bound as a single instance found in the scene hierarchy. The signal bus is
 * installed only while a static flag is unset. OnDestroy clears that flag so that a later
 * installer instance installs the bus again. Four signals are declared with optional subscribers,
 * so firing one that has no listener is allowed.
 */
using System.Reflection;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _modules._simple_fusion._scripts._player._signal;
using _modules._simple_fusion._scripts._server;
using _modules._simple_fusion._scripts._server._signal;
using _modules._simple_fusion._scripts._matchmaking._signal;
using _modules._simple_fusion._signals;
using Photon.Voice.Unity;
using Produktivkeller.SimpleLogging;
using Zenject;

namespace _modules._simple_fusion._scripts._installer
{
	public class FusionInstaller : MonoInstaller
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

		private static bool _hasInstalledSignalBus;

		public override void InstallBindings()
		{
			
			Log.Debug("Installing Bindings ...");
			
			Container.Bind<FusionCore>().FromComponentInHierarchy().AsSingle();
			Container.Bind<PlayerManager>().FromComponentInHierarchy().AsSingle();
			Container.Bind<ServerManager>().FromComponentInHierarchy().AsSingle();
			Container.Bind<DisconnectHandler>().FromComponentInHierarchy().AsSingle();
			Container.Bind<Recorder>().FromComponentInHierarchy().AsSingle();
			
			// NonLazy creates the launcher when the container is built, not when something first
			// requests it.
			Container.Bind<Launcher>().AsSingle().NonLazy();

			// Signals
			if (!_hasInstalledSignalBus)
			{
				Installer<SignalBusInstaller>.Install(Container);
				_hasInstalledSignalBus = true;
			}

			Container.DeclareSignal<ServerJoinedSignal>().OptionalSubscriber();
			Container.DeclareSignal<PlayerJoinedSignal>().OptionalSubscriber();
			Container.DeclareSignal<PlayerLeftSignal>().OptionalSubscriber();
			Container.DeclareSignal<SessionListUpdatedSignal>().OptionalSubscriber();
		}

		private void OnDestroy()
		{
			_hasInstalledSignalBus = false;
		}


	}
}
