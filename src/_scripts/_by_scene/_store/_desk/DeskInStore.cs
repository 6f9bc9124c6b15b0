/*
 * Builds the in-store desk from the mod's desk prefab and wires the scene's shared parts onto it.
 * The prefab is instantiated as a child of this object. The interaction collider, screen canvas
 * and virtual camera are then placed using marker components found in the desk. An outline is
 * added for multiplayer interaction, and the sit position is handed to the StationaryActivity.
 */
using Cinemachine;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._common._placer;
using _modules._simple_fusion._scripts._player;
using JaldaLor.ShopSimulatorModding.Desk;
using _scripts._save_system;
using Fusion;
using Produktivkeller.SimpleLocalization.Unity.Components;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._desk
{
    public class DeskInStore : NetworkBehaviourInStore
    {
        [SerializeField] private Canvas canvas;
        [SerializeField] private BoxCollider interactionBoxCollider;
        [SerializeField] private CinemachineVirtualCamera cinemachineVirtualCamera;

        [Inject] private DiContainer _diContainer;

        protected override void OnInitializeInStore()
        {
            // Instantiating through the DiContainer injects dependencies into the prefab's
            // components, which a plain Object.Instantiate would not.
            var desk =
                _diContainer.InstantiatePrefabForComponent<Desk>(contentProvider.GetDesk(), transform);

            InteractionColliderPlacer.Place<DeskInteractionCollider>(
                desk, interactionBoxCollider);
            OutlineAdder.AddOutlineForMultiplayerInteractionTarget<DeskInStore>(gameObject);
            ScreenPlacer.Place<ComputerScreen>(desk, canvas);
            CinemachineVirtualCameraPlacer.Place<ComputerVirtualCamera>(desk, cinemachineVirtualCamera);

            GetComponent<StationaryActivity>().SetPlayerPositionTransform(desk
                .GetComponentInChildren<DeskSitPosition>());

            var localizedTexts = GetComponentsInChildren<LocalizedText>();

            foreach (var localizedText in localizedTexts)
                localizedText.Start();
        }
    }
}
