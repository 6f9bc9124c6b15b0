/*
 * Registers the "Photon Fusion" scene builder. The builder creates the core networking, manager,
 * voice and camera objects. The player and server prefabs are built through the Prefab helper and
 * handed to their managers as NetworkPrefabRef values. EyePosition is shared by the main camera's
 * start position and the player's view offset.
 */
using System;
using System.Collections.Generic;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._dependency_injection;
using _modules._simple_fusion._scripts._installer;
using _modules._simple_fusion._scripts._player;
using _modules._simple_fusion._scripts._server;
using _scripts._by_scene._store;
using _scripts._by_scene._store._employee;
using Cinemachine;
using Fusion;
using Fusion.Addons.SimpleKCC;
using Photon.Voice.Unity;
using Produktivkeller.SimpleTools.Raycaster;
using Produktivkeller.SimpleUiKit.Core.Camera;
using _scripts._by_scene._store._quest._pointers._pointer;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// "Photon Fusion": the networking scene that stays loaded under the menus and the store (the
    /// Fusion core with its input, the player and server managers, the voice recorder, the camera that
    /// interaction rays start from), with the player and server prefabs that the runner spawns.
    /// </summary>
    internal static partial class Scenes
    {
        /// <summary>Where the player's eyes are: the store's interactive objects stand within reach of it.</summary>
        public static readonly Vector3 EyePosition = new Vector3(0f, 1.7f, 0f);

        static partial void RegisterPhotonFusion()
        {
            EngineHost.RegisterScene("Photon Fusion", BuildPhotonFusion);
        }

        private static void BuildPhotonFusion()
        {
            // The context has no parent scene. It adds "Photon Fusion" to its ContractNames, and
            // the menu scenes pass that same name to their own Context calls.
            Context(null, typeof(FusionInstaller), typeof(RaycasterCameraInstaller)).ContractNames.Add("Photon Fusion");
            Build.Object("Fusion Core", null, typeof(FusionCore), typeof(InputManager));
            // The player prefab is built first and then wrapped as a network prefab reference for
            // the manager to spawn.
            Build.Add<PlayerManager>("Player Manager", null, ("playerPrefab", new NetworkPrefabRef(PlayerPrefab())));
            Build.Add<ServerManager>("Server Manager", null, ("serverPrefab", new NetworkPrefabRef(ServerPrefab())));
            // On a disconnect, "Start Screen" is the scene that gets loaded.
            Build.Add<DisconnectHandler>("Disconnect Handler", null,
                ("sceneNamesThatShouldBeLoaded", new List<string> { "Start Screen" }));
            Build.Object("Recorder", null, typeof(Recorder));
            Build.Object("Toggle Recorder", null, typeof(_scripts._by_scene._photon_fusion._proximity_voice_chat.ToggleRecorder));
            Build.Object("Fusion Injector", null, typeof(FusionInjector));
            Build.Object("Input Sensitivity", null, typeof(InputSensitivity));

            GameObject camera = Build.Object("Main Camera", null, typeof(Camera), typeof(RaycasterCamera));
            // The "MainCamera" tag is what Unity's Camera.main looks for.
            camera.tag = "MainCamera";
            camera.transform.position = EyePosition;
            Build.Object("UI Camera", null, typeof(Camera), typeof(SimpleUiKitCamera));
        }

        private static GameObject PlayerPrefab()
        {
            // The fill action runs on a new root object named "Player".
            return Prefab("Player", player =>
            {
                player.AddComponent<NetworkObject>();
                // playerNames starts as an empty list.
                Player playerComponent = Build.Add<Player>(player, ("playerNames", new List<TMPro.TMP_Text>()));
                player.AddComponent<SimpleKCC>();
                // the body that triggers count (the office counts the players standing in it)
                player.AddComponent<Rigidbody>().isKinematic = true;
                GameObject body = Build.Object("Body", player.transform, typeof(CapsuleCollider));
                // The capsule sits on the "Player" layer. With its center at y 1, it covers the
                // body from the feet upward.
                body.layer = LayerMask.NameToLayer("Player");
                body.GetComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
                Transform view = Build.Object("View", player.transform, typeof(CinemachineVirtualCamera)).transform;
                // The view sits at EyePosition relative to the player, so at 1.7 above its origin.
                view.localPosition = EyePosition;
                var virtualCamera = view.GetComponent<CinemachineVirtualCamera>();
                Build.Add<PlayerMovement>(player, ("cinemachineVirtualCamera", virtualCamera));
                // Movement and the camera deactivation share the same virtual camera on the "View"
                // child.
                Build.Add<DeactivatePlayerCameraIfNotSelf>(player, ("cinemachineVirtualCamera", virtualCamera));
                // The interaction ray only tests the "Multiplayer Interaction Target" layer.
                Build.Add<PlayerInteractionRaycast>(player, ("player", playerComponent),
                    ("layerMask", new[] { "Multiplayer Interaction Target" }));
                player.AddComponent<PlayerAnimation>();
                player.AddComponent<PlayerInteractionRPC>();
                player.AddComponent<PlayerCharacterSelectionRPC>();
                player.AddComponent<PlayerComputerRPC>();
                player.AddComponent<PlayerShopRPC>();
                player.AddComponent<PlayerBoxRPC>();
                player.AddComponent<PlayerShelfRPC>();
                player.AddComponent<PlayerEntrySignRPC>();
                player.AddComponent<PlayerRegisterRPC>();
                player.AddComponent<PlayerNotificationRPC>();
                player.AddComponent<PlayerSoundRPC>();
                player.AddComponent<PlayerSitRPC>();
                player.AddComponent<PlayerStoreNameRPC>();
                player.AddComponent<PlayerTeleportRPC>();
                AddProximityVoiceChat(player);
                // The pointer camera is a child of the view, so it follows the player's eye
                // position and turning.
                Build.Object("Pointer Camera", view, typeof(Camera), typeof(PointerCamera));
                EmployeeInStore employee = Build.Add<EmployeeInStore>("Employee", player.transform);
                Build.Set(employee, ("speakIndicatorCanvas", Build.Add<Canvas>("Speak Indicator", employee.transform)));
                // The canvas is created and then found again by its name and deactivated, so the
                // speak indicator starts hidden.
                employee.transform.Find("Speak Indicator").gameObject.SetActive(false);
            });
        }

        /// <summary>A prefab (kept out of the scenes) that fill gives its components.</summary>
        private static GameObject Prefab(string name, Action<GameObject> fill)
        {
            return Build.Prefab(name, () =>
            {
                GameObject prefab = Build.Object(name, null);
                // fill runs on the new root before the factory returns it, so every component it
                // adds belongs to the prefab.
                fill(prefab);
                return prefab;
            });
        }

        private static GameObject ServerPrefab()
        {
            return Prefab("Server", server =>
            {
                server.AddComponent<NetworkObject>();
                server.AddComponent<Server>();
            });
        }
    }
}
