using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using Fusion;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Tests.Multiplayer
{
    /// <summary>
    /// Multiplayer from the menus: the host screen reached with a save slot, and a second player whose
    /// runner joins in the same process (the Photon cloud is an in-process list of sessions).
    /// </summary>
    public abstract class MultiplayerTest : GameTest
    {
        protected static SceneContext Fusion =>
            Object.FindObjectsOfType<SceneContext>().First(c => c.ContractNames.Contains("Photon Fusion"));

        protected static FusionCore HostCore => Fusion.Container.Resolve<FusionCore>();

        protected static PlayerManager Players => Fusion.Container.Resolve<PlayerManager>();

        protected static bool IsLoaded(string scene) => SceneManager.GetSceneByName(scene).isLoaded;

        /// <summary>Multiplayer, host, a new save slot and its shop configuration, then the host screen.</summary>
        protected void ToHostScreen()
        {
            StartAt("Game Mode Selection");
            Type("click Multiplayer", "wait 1", "click Host", "wait 1", "click Save Slot 1", "wait 1",
                "type Shop Name Input Field Corner Shop", "click Continue", "click Logo(Clone)", "click Continue",
                "click Color - Green", "click Continue", "wait 2");
        }

        /// <summary>Hosts from the host screen after the typed settings, and waits until the store is there.</summary>
        protected void HostGame(params string[] settings)
        {
            ToHostScreen();
            Type(settings);
            Type("click Host Game", "wait 6");
        }

        /// <summary>
        /// A second player in this process: a Fusion core of its own with its input (as the scene's), and a launcher that uses it (the scene binds one core, so the test gives it) and joins
        /// the room by its code. The client has no menu scenes here, so no disconnect handler (the host's would unload the host's store).
        /// </summary>
        protected Task<StartGameResult> JoinAsClient(string roomCode, out FusionCore clientCore)
        {
            var core = new GameObject("Client Fusion Core", typeof(FusionCore), typeof(InputManager));
            Fusion.Container.InjectGameObject(core);
            clientCore = core.GetComponent<FusionCore>();
            typeof(FusionCore).GetField("_disconnectHandler", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(clientCore, null);
            var launcher = new Launcher();
            Fusion.Container.Inject(launcher);
            typeof(Launcher).GetField("_fusionCore", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(launcher, clientCore);
            return launcher.JoinAsClient(roomCode);
        }
    }
}
