/*
 * Handles what the local player does while carrying a furniture box. Each frame, unless
 * first-person controls are blocked, OnUpdate does one of four things in order. It offers dropping
 * the box into a trash bin under the crosshair, opens the box and starts building mode, runs
 * building mode, or offers throwing the box. Building mode creates a FurniturePreview and moves it
 * each frame to the camera ray's hit point, or 6 units ahead when nothing is hit. On confirm it
 * sends the preview's position and Y rotation to PlayerBoxRPC.RPC_Place, and on cancel it closes
 * the box. Four furniture ids count as wall-mounted: their preview turns to follow the surface,
 * and manual rotation is switched off.
 */
using System;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._common._placer;
using _scripts._by_scene._store._delivery._common_box;
using _scripts._by_scene._store._invoices._statistics;
using _scripts._by_scene._store._on_screen_controls;
using _scripts._by_scene._store._trash_bin;
using _scripts._tools;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleTools.Raycaster;
using JaldaLor.ShopSimulatorModding.Furniture;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._delivery._furniture_box
{
    public class FurnitureBoxCarryActivity : CommonBoxCarryActivity
    {
        //-------------------------------------------------- Serialized Fields -------------------------------------------------//

        #region Serialized Fields

        [SerializeField] private GameObject furniturePreviewPrefab;

        #endregion

        //---------------------------------------------------- Dependencies --------------------------------------------------//

        #region Dependencies

        [Inject] private InputService         _inputService;
        [Inject] private DiContainer          _diContainer;
        [Inject] private Raycaster            _raycaster;
        [Inject] private OnScreenControls     _onScreenControls;
        [Inject] private InteractionBlocker   _interactionBlocker;
        [Inject] private ContentProvider      _contentProvider;
        [Inject] private RaycasterCamera      _raycasterCamera;

        #endregion

        //------------------------------------------------------ Others --------------------------------------------------------//

        #region Others

        private bool             _inBuildingMode;
        /// <summary>
        /// This field is non-null only while _inBuildingMode is true; StartBuildingMode sets both
        /// and EndBuildingMode clears both.
        /// </summary>
        private FurniturePreview _furniturePreview;

        #endregion

        //---------------------------------------------- Abstract Class Implementation ---------------------------------------------//

        #region Abstract Class Implementation

        protected override void OnStartForLocalPlayer()
        {
            // If the box is already open at pickup, building mode starts at once and the grab
            // sound is not played.
            if (GetBox<FurnitureBoxInStore>().IsOpen) // when other players open the box and one player then picks the box up and throws it, the state changes instantly so this needs to be here not in RPC_Open
            {
                StartBuildingMode();

                Debug.Log("GetBox<FurnitureBoxInStore>().FurnitureId.Value: " + GetBox<FurnitureBoxInStore>().FurnitureId.Value);

                // Wall-mounted furniture gets the control hints without rotate, and its preview
                // hides the direction arrow and ignores rotate input, because its rotation follows
                // the surface instead.
                if (IsWallMountableFurniture(GetBox<FurnitureBoxInStore>().FurnitureId.Value))
                {
                    _onScreenControls.ShowForOpenFurnitureBoxWithoutRotate();
                    _furniturePreview.DisableFurnitureDirectionArrow();
                    _furniturePreview.DisableRotation();
                }
                else
                {
                    _onScreenControls.ShowForOpenFurnitureBox();
                }

                return;
            }

            SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Box/Grab", transform.position);
            _onScreenControls.ShowForClosedFurnitureBox();
        }

        private void StartBuildingMode()
        {
            _inBuildingMode = true;
            // Instantiating through the DI container fills the preview's injected InputService and
            // ContentProvider, which Apply and its Update rely on.
            _furniturePreview = _diContainer.InstantiatePrefabForComponent<FurniturePreview>(furniturePreviewPrefab);
            _furniturePreview.Apply(GetBox<FurnitureBoxInStore>().FurnitureId.Value);
        }

        private void EndBuildingMode()
        {
            // The early return means a second call, such as OnStopForLocalPlayer after a confirm,
            // does not touch the already destroyed preview.
            if (!_inBuildingMode)
                return;

            _inBuildingMode = false;
            Destroy(_furniturePreview.gameObject);
            _furniturePreview = null;
        }

        private void BuildingModeUpdate()
        {
            // ---------------------------------------------------- Update preview position and rotation ---------------------------------------//

            #region Update preview position and rotation

            RaycastHit hit = default;
            // The ray reaches 6 units and leaves out the "Furniture Preview" layer, so the
            // preview's own colliders cannot be hit.
            _raycaster.ShootFromCameraForward(ref hit, 6f, LayerMask.GetMask("Ground", "Default", "Constructible Surface"));

            if (hit.collider) // raycast hit ground
            {
                // For furniture that is not wall-mounted, the rotation set by the preview's own
                // Update is left unchanged.
                _furniturePreview.UpdateWithHit(hit.point);

                // rotation
                if (IsWallMountableFurniture(GetBox<FurnitureBoxInStore>().FurnitureId.Value))
                {
                    // Example: a hit normal of (1,0,0) gives 90°, and (0,0,-1) gives 180°.
                    float yRotation = CalculateWallMountYRotation(hit.normal);
                    _furniturePreview.SetRotation(yRotation);
                }
            }
            else // raycast hit nothing
            {
                // The floating point lies 6 units along the camera forward, the same distance as
                // the ray, so the preview stays at the same distance when the ray stops hitting.
                var positionInAir = _raycasterCamera.transform.position + (_raycasterCamera.transform.forward * 6);
                _furniturePreview.UpdateWithoutHit(positionInAir);

                // rotation
                if (IsWallMountableFurniture(GetBox<FurnitureBoxInStore>().FurnitureId.Value))
                {
                    Vector3 directionToCamera = _raycasterCamera.transform.position - positionInAir;
                    directionToCamera.y = 0; // keep it horizontal

                    // Example: a direction of (0,-2,-6) becomes (0,0,-6) once flattened, which
                    // gives a yaw of 180°.
                    float yRotation = Quaternion.LookRotation(directionToCamera).eulerAngles.y;
                    _furniturePreview.SetRotation(yRotation);
                }
            }

            #endregion

            // ------------------------------------------------------------- Input -------------------------------------------------------------//

            #region Input

            if (_inputService.GetButtonDown(RewiredConsts.Action.Start_Building_Mode_Cancel))
            {
                // Cancel ends building mode locally first and then asks for the box to be closed.
                // Once IsOpen turns false, later frames show the closed-box controls.
                SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Placement/Cancel", transform.position);
                EndBuildingMode();
                _onScreenControls.ShowForClosedBox();
                PlayerManager.GetLocalPlayer().GetComponent<PlayerBoxRPC>().RPC_Close(GetBox<FurnitureBoxInStore>());
            }
            else if (_inputService.GetButtonDown(RewiredConsts.Action.Start_Building_Mode_Confirm))
            {
                SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Placement/Place", transform.position);
                // The position and rotation are read from the preview before EndBuildingMode
                // destroys it, so these two calls must stay in this order.
                PlayerManager.GetLocalPlayer().GetComponent<PlayerBoxRPC>().RPC_Place(this, GetBox<FurnitureBoxInStore>().FurnitureId,
                    _furniturePreview.GetPositionToPlace(), _furniturePreview.GetRotationToPlace());
                EndBuildingMode();
                _onScreenControls.Hide();
            }

            #endregion
        }

        protected override void OnUpdate()
        {
            // The checks below set a priority: the trash bin (only outside building mode), then
            // opening the box, then building mode, then the closed-box controls and throwing.
            if (!IsLocalPlayer())
                return;
            
            // While controls are blocked, the whole update is skipped, including building mode, so
            // the preview stays where it last was.
            if (_interactionBlocker.AreFirstPersonControlsBlocked())
                return;

            if (!_inBuildingMode)
            {
                RaycastHit hit = default;
                _raycaster.ShootFromCameraForward(ref hit, 10f, LayerMask.GetMask("Default", "Trash Bin"));
                // While a trash bin is under the crosshair, the rest of the update is skipped, so
                // the box cannot be opened or thrown in the normal way.
                if (hit.collider && hit.collider.TryGetComponent<TrashBinInStore>(out var trashBin))
                {
                    trashBin.ActivateOutlineForThisFrame();
                    if (_inputService.GetButtonDown(RewiredConsts.Action.Throw_Away))
                    {
                        var furniture = _contentProvider.GetFurniture(GetBox<FurnitureBoxInStore>().FurnitureId.Value);
                        // The disposal cost goes to the invoice statistics, and the furniture's
                        // price in cents is passed with the trash RPC.
                        var disposalCost = furniture.GetDisposalCost();
                        InvoiceStatistics.Instance.TrackFurnitureDisposal(furniture.id, disposalCost);
                        GetPlayer().GetComponent<PlayerBoxRPC>().RPC_ThrowFurnitureIntoTrash(GetBox<FurnitureBoxInStore>(), furniture.priceInCents);
                        SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Box/Throw", transform.position);
                        SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Box/Throw Into Trash", trashBin.transform.position + Vector3.up);
                        _onScreenControls.Hide();
                    }
                    else
                    {
                        _onScreenControls.ShowWhileLookingAtTrashBin();
                    }

                    return;
                }
            }

            // RPC_Open asks for IsOpen to be set, but building mode starts locally straight away
            // without waiting for the networked state to change.
            if (!GetBox<FurnitureBoxInStore>().IsOpen && _inputService.GetButtonDown(RewiredConsts.Action.Toggle_Cash_Register))
            {
                SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Box/Open", transform.position);
                PlayerManager.GetLocalPlayer().GetComponent<PlayerBoxRPC>().RPC_Open(GetBox<FurnitureBoxInStore>());
                StartBuildingMode();

                Debug.Log("GetBox<FurnitureBoxInStore>().FurnitureId.Value: " + GetBox<FurnitureBoxInStore>().FurnitureId.Value);

                if (IsWallMountableFurniture(GetBox<FurnitureBoxInStore>().FurnitureId.Value))
                {
                    _onScreenControls.ShowForOpenFurnitureBoxWithoutRotate();
                    _furniturePreview.DisableFurnitureDirectionArrow();
                    _furniturePreview.DisableRotation();
                }
                else
                {
                    _onScreenControls.ShowForOpenFurnitureBox();
                }

                return;
            }

            // In building mode, the closed-box hints and the throw input below are skipped.
            if (_inBuildingMode)
            {
                BuildingModeUpdate();
                return;
            }

            // These hints are shown every frame while a closed box is carried and no trash bin is
            // targeted.
            _onScreenControls.ShowForClosedFurnitureBox();

            if (_inputService.GetButtonDown(RewiredConsts.Action.Consignment_Customers))
            {
                SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Box/Throw", transform.position);
                PlayerManager.GetLocalPlayer().GetComponent<PlayerBoxRPC>().RPC_ThrowBox(GetBox<FurnitureBoxInStore>());
            }
        }

        protected override void OnStopForLocalPlayer()
        {
            // This ends building mode if it is active and destroys the preview, so the preview
            // does not outlive the carry.
            EndBuildingMode();
            _onScreenControls.Hide();
        }

        protected override void OnStopForPlayerOnServer()
        {
            // The save runs one second after release, so it stores where the box is at that moment
            // rather than where it was let go.
            GetBox<FurnitureBoxInStore>().SaveFurnitureBoxDataWithDelay(1f);
        }

        #endregion
        
        private bool IsWallMountableFurniture(string furnitureId)
        {
            // The match is exact and case-sensitive against four ids; any other id, null included,
            // is not wall-mounted.
            return Array.Exists(new[] { "tv-small", "tv-medium", "tv-large", "brand-panel" }, id => id == furnitureId);
        }

        private float CalculateWallMountYRotation(Vector3 normal)
        {
            Vector3 horizontalNormal = new Vector3(normal.x, 0, normal.z).normalized;
            
            if (horizontalNormal == Vector3.zero)
            {
                // Wall is horizontal (e.g. ceiling or floor) (not likely to happen) and cannot use this method.
                return 0f;
            } 

            // Looking along the horizontal normal turns the furniture's forward away from the
            // wall. Example: a normal of (0,0,-1) gives 180°.
            Quaternion lookRotation = Quaternion.LookRotation(horizontalNormal);
            return lookRotation.eulerAngles.y;
        }
    }
}
