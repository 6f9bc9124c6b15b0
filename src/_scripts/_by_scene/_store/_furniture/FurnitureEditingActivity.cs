/*
 * Drives one player's in-store furniture move. StartForPlayer puts the parent furniture into edit
 * mode on the state authority. For the local player only, it also spawns a FurnitureEditingPreview
 * ghost and shows the on-screen controls. Each OnUpdate raycasts from the camera and moves the
 * ghost to the hit point, or to a point in the air at reach distance; for wall-mountable items it
 * also derives the yaw from the surface. Confirm, cancel or seize input goes out as an RPC through
 * the local player's PlayerBoxRPC, and StopForPlayer or Despawned removes the ghost.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._on_screen_controls;
using _scripts._by_scene._store._shelf;
using _scripts._tools;
using Fusion;
using JetBrains.Annotations;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleTools.Raycaster;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._furniture
{
    /// <summary>
    /// OnUpdate reads _player, _furnitureInStore and _furnitureEditingPreview, which are set in
    /// StartForPlayer; before that call the missing preview makes OnUpdate return early.
    /// </summary>
    public class FurnitureEditingActivity : NetworkBehaviourInStore, IMultiplayerActivity
    {
        /// <summary>
        /// The prefab is instantiated through the DI container so that the preview's [Inject]
        /// fields, such as its InputService, are filled.
        /// </summary>
        [SerializeField] private GameObject furnitureEditingPreviewPrefab;

        [Inject] private DiContainer _diContainer;
        [Inject] private PlayerManager _playerManager;
        [Inject] private InteractionBlocker _interactionBlocker;
        [Inject] private Raycaster _raycaster;
        [Inject] private InputService _inputService;
        [Inject] private OnScreenControls _onScreenControls;
        [Inject] private RaycasterCamera _raycasterCamera;

        private FurnitureEditingPreview _furnitureEditingPreview;
        private Player _player;
        private IFurnitureInStore _furnitureInStore;

        public void StartForPlayer(PlayerRef playerRef)
        {
            _furnitureInStore = GetComponentInParent<IFurnitureInStore>();

            _player = _playerManager.Get(playerRef);

            // Only the peer with state authority calls StartEditMode; other peers just record the
            // furniture and player locally.
            if (HasStateAuthority)
            {
                _furnitureInStore.StartEditMode();
            }

            // The preview and controls exist only on the editing player's own machine. Peers
            // running this activity for someone else get no ghost, so OnUpdate's local-player
            // check returns for them.
            if (_player == _playerManager.GetLocalPlayer())
            {
                _furnitureEditingPreview =
                    _diContainer.InstantiatePrefabForComponent<FurnitureEditingPreview>(
                        furnitureEditingPreviewPrefab);
                _furnitureEditingPreview.Apply(_furnitureInStore);

                // Wall-mounted items take their yaw from the wall in OnUpdate, so manual rotation,
                // the direction arrow and the rotate hint are turned off. The return skips the
                // full control set.
                if (IsWallMountableFurniture(_furnitureInStore.FurnitureId.Value))
                {
                    _onScreenControls.ShowForFurnitureEditingWithoutRotate();
                    _furnitureEditingPreview.DisableFurnitureDirectionArrow();
                    _furnitureEditingPreview.DisableRotation();
                    return;
                }

                _onScreenControls.ShowForFurnitureEditing();
            }
        }

        protected override void OnUpdate()
        {
            if (_playerManager.GetLocalPlayer() != _player || !_furnitureEditingPreview)
            {
                return;
            }

            if (_interactionBlocker.AreFirstPersonControlsBlocked())
            {
                return;
            }

            // The ray is limited to the player's reach and to the ground, default and
            // constructible-surface layers. The cloned furniture has its colliders removed, so it
            // cannot block this ray.
            _raycaster.ShootFromCameraForward(out RaycastHit hit, Constants.MaxPlayerReachDistance,
                LayerMask.GetMask(Constants.GroundLayer, Constants.DefaultLayer, Constants.ConstructibleSurfaceLayer));

            if (hit.collider)
            {
                _furnitureEditingPreview.UpdateWithHit(hit.point);
                if (IsWallMountableFurniture(_furnitureInStore.FurnitureId.Value))
                {
                    // The yaw follows the normal of the hit surface; for example, a wall with
                    // normal (1, 0, 0) yields 90 degrees.
                    float yRotation = CalculateWallMountYRotation(hit.normal);
                    _furnitureEditingPreview.SetRotation(yRotation);
                }
            }
            else
            {
                // With nothing in reach, the ghost floats at full reach along the camera's forward
                // direction.
                var positionInAir = _raycasterCamera.transform.position +
                                    _raycasterCamera.transform.forward * Constants.MaxPlayerReachDistance;

                _furnitureEditingPreview.UpdateWithoutHit(positionInAir);
                if (IsWallMountableFurniture(_furnitureInStore.FurnitureId.Value))
                {
                    // This vector points from the air point back to the camera and is flattened to
                    // the horizontal plane, so a wall-mounted item faces the player.
                    var lookDirection = _raycasterCamera.transform.position - positionInAir;
                    lookDirection.y = 0;
                    float yRotation = Quaternion.LookRotation(lookDirection).eulerAngles.y;
                    _furnitureEditingPreview.SetRotation(yRotation);
                }
            }

            // Only one action fires per frame, and confirm is checked before cancel and seize. The
            // placement sound plays locally, then the ghost's root position and pivot yaw go to
            // the RPC together with this activity and the furniture's network object.
            if (_inputService.GetButtonDown(RewiredConsts.Action.UiConfirm))
            {
                SoundAccess.GetInstance()
                    .PlayOneShot("/SFX/Shop/Placement/Place", transform.position);

                _playerManager.GetLocalPlayer().GetComponent<PlayerBoxRPC>().RPC_EditPlacement(
                    this,
                    _furnitureInStore.Object,
                    _furnitureEditingPreview.GetPositionToPlace(),
                    _furnitureEditingPreview.GetRotationToPlace());
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.UiCancel))
            {
                _playerManager.GetLocalPlayer().GetComponent<PlayerBoxRPC>().RPC_CancelEditPlacement(this);
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.FurnitureSeize))
            {
                _playerManager.GetLocalPlayer().GetComponent<PlayerBoxRPC>()
                    .RPC_PutFurnitureBackIntoBox(this);
            }
        }

        /// <summary>
        /// Exact, case-sensitive match of the ID against four fixed IDs; any other ID, null
        /// included, counts as free-standing.
        /// </summary>
        private bool IsWallMountableFurniture(string furnitureId)
        {
            string[] wallMountableFurnitureIds = { "tv-small", "tv-medium", "tv-large", "brand-panel" };
            return System.Array.Exists(wallMountableFurnitureIds, id => id == furnitureId);
        }

        private float CalculateWallMountYRotation(Vector3 normal)
        {
            // Dropping the vertical part means only horizontal facing counts. A floor hit with
            // normal (0, 1, 0) flattens to zero and returns 0 degrees early.
            Vector3 flatNormal = new Vector3(normal.x, 0, normal.z).normalized;

            if (flatNormal == Vector3.zero)
            {
                return 0;
            }

            // This yaw points the item along the normal, away from the wall; for example, normal
            // (0, 0, -1) gives 180.
            Quaternion rotation = Quaternion.LookRotation(flatNormal);

            return rotation.eulerAngles.y;
        }

        /// <summary>
        /// Clearing _player makes OnUpdate's local-player check fail, so input stops being read
        /// before the preview object is actually destroyed.
        /// </summary>
        public void StopForPlayer(PlayerRef playerRef)
        {
            if (_player.HasInputAuthority)
            {
                _onScreenControls.Hide();
            }

            _player = null;

            // EndEditMode runs only on the state authority, and only once StartForPlayer has found
            // the furniture, mirroring StartEditMode.
            if (_furnitureInStore != null && HasStateAuthority)
            {
                _furnitureInStore.EndEditMode();
            }

            if (_furnitureEditingPreview)
            {
                Destroy(_furnitureEditingPreview.gameObject);
            }
        }

        /// <summary>
        /// Covers a despawn without a prior StopForPlayer: the local ghost is destroyed here as
        /// well.
        /// </summary>
        public override void Despawned(NetworkRunner runner, bool hasState)
        {
            if (_furnitureEditingPreview)
            {
                Destroy(_furnitureEditingPreview.gameObject);
            }
        }
    }
}
