/*
 * Builds and drives the placement preview for one piece of furniture. Apply clones the furniture
 * prefab's pivot subtree under this object and moves the direction arrow onto the clone. It hides
 * shelf compartments, puts the furniture colliders on the "Furniture Preview" layer and disables
 * colliders, nav mesh obstacles, brand decals and accent colors. Every renderer not directly under
 * the arrow then gets the ok material. The carrying code moves this object so the pivot offset is
 * removed from the aimed point, while Update turns the pivot in 45° steps unless rotation is
 * disabled. The placed pose is read back as this object's position and the pivot's local Y angle.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleInput;
using JetBrains.Annotations;
using _scripts._by_scene._store._article;
using JaldaLor.ShopSimulatorModding.Brand;
using JaldaLor.ShopSimulatorModding.Cash_Register;
using JaldaLor.ShopSimulatorModding.Furniture;
using JaldaLor.ShopSimulatorModding.Shelf;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.Universal;
using Zenject;

namespace _scripts._by_scene._store._delivery._furniture_box
{
    public class FurniturePreview : MonoBehaviour
    {
        //-------------------------------------------------- Serialized Fields -------------------------------------------------//

        #region Serialized Fields

        [SerializeField] private float rotationThreshold;
        [SerializeField] private Material previewMaterialOk;
        [SerializeField] private Material previewMaterialError;
        [SerializeField] private Transform furnitureDirectionArrow;

        #endregion

        //---------------------------------------------------- Dependencies --------------------------------------------------//

        #region Dependencies

        [Inject] private InputService    _inputService;
        [Inject] private ContentProvider _contentProvider;

        #endregion

        //------------------------------------------------------ Others --------------------------------------------------------//

        #region Others

        private Vector3   _pivotOffset;
        private Transform _pivot;
        /// <summary>
        /// This is set by DisableRotation. No method here clears it, so it lasts for the life of
        /// the preview.
        /// </summary>
        private bool      _rotationIsDisabled;

        #endregion

        //------------------------------------------------  Public Methods ---------------------------------------------------//

        #region Public Methods

        public void Apply(string furnitureId)
        {
            // Update reads _pivot, so Apply has to run before any rotate input is handled.
            _pivot = CloneEverythingBelowPivot(furnitureId);

            // Parenting the arrow to the clone makes the arrow turn with the furniture when the
            // pivot rotates.
            furnitureDirectionArrow.SetParent(_pivot);
            furnitureDirectionArrow.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);

            foreach (var shelfCompartment in _pivot.GetComponentsInChildren<ShelfCompartment>())
            {
                shelfCompartment.gameObject.SetActive(false);
            }

            var furnitureCollider = _pivot.GetComponentInChildren<FurnitureCollider>();
            // Only colliders under the FurnitureCollider get the preview layer and the trigger or
            // disable treatment.
            foreach (var c in furnitureCollider.GetComponentsInChildren<Collider>())
            {
                c.gameObject.layer = LayerMask.NameToLayer("Furniture Preview");
                if (c is MeshCollider { convex: false }) // when not convex we can't have triggers  
                {
                    c.enabled = false;
                }
                else
                {
                    c.isTrigger = true;
                }
            }

            // The clone is a child of this object, so this loop also reaches the clone's
            // colliders, including those made triggers above.
            foreach (var c in GetComponentsInChildren<Collider>()) // disable colliders on pivot clone itself
            {
                c.enabled = false;
            }

            foreach (var c in _pivot.GetComponentsInChildren<CashRegisterInteractionCollider>())
            {
                c.GetComponent<Collider>().enabled = false;
            }

            foreach (var c in furnitureCollider.GetComponentsInChildren<NavMeshObstacle>())
            {
                c.enabled = false;
            }

            foreach (var c in GetComponentsInChildren<ApplyBrandDecal>()) // disable logos on pivot clone itself
            {
                c.gameObject.SetActive(false);
            }

            foreach (var c in GetComponentsInChildren<ApplyAccentColor>())
            {
                c.enabled = false;

                // A DecalProjector on the same object as the accent color is turned off as well.
                if (c.TryGetComponent<DecalProjector>(out var decalProjector))
                {
                    decalProjector.enabled = false;
                }
            }

            SetMaterial(true);
        }

        private void Update()
        {
            if (_rotationIsDisabled)
                return;

            var axis = _inputService.GetAxis(RewiredConsts.Action.Rotate_Building);
            // With a controller, the axis is ignored, so only the button presses rotate the
            // preview.
            if (_inputService.LastUsedInputType == InputType.Controller)
                axis = 0;

            var rotateClockwise        = _inputService.GetButtonDown(RewiredConsts.Action.Rotate_Building_Clockwise);
            var rotateCounterClockwise = _inputService.GetButtonDown(RewiredConsts.Action.Rotate_Building_Counter_Clockwise);

            // The axis is checked every frame, so holding it past the threshold rotates 45° per
            // frame, while the buttons step once per press.
            if (rotateClockwise || (axis >= rotationThreshold))
            {
                SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Placement/Rotate", transform.position);
                // This snaps to the 45° grid. Example: 30° gives (30+45)/45 = 1.67, which rounds
                // to 2 and gives 90°; 90° gives 135°.
                _pivot.localRotation = Quaternion.Euler(0, Mathf.Round((_pivot.localEulerAngles.y + 45) / 45) * 45, 0);
            }
            else if (rotateCounterClockwise || (axis < -rotationThreshold))
            {
                SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Placement/Rotate", transform.position);
                // Example: 30° gives (30−45)/45 ≈ −0.33, which rounds to 0 and gives 0°. 0° gives
                // −45°, which eulerAngles later reports as 315°.
                _pivot.localRotation = Quaternion.Euler(0, Mathf.Round((_pivot.localEulerAngles.y - 45) / 45) * 45, 0);
            }
        }

        private Transform CloneEverythingBelowPivot(string furnitureId)
        {
            var templateFurniturePivot = _contentProvider.GetFurniture(furnitureId).GetComponentInChildren<FurniturePivot>();
            // The offset is read before cloning and is used later by both position update methods.
            _pivotOffset = templateFurniturePivot.transform.localPosition;

            var clone = Instantiate(templateFurniturePivot.gameObject, transform, true);

            return clone.transform;
        }

        private void SetMaterial(bool ok)
        {
            foreach (var renderer in GetComponentsInChildren<Renderer>())
            {
                // Only renderers whose direct parent is the arrow are skipped; deeper children of
                // the arrow are recolored.
                if (renderer.transform.parent == furnitureDirectionArrow)
                    continue;

                var newMaterials = new List<Material>();
                // One material is added per slot, so a renderer with three slots gets three copies
                // and keeps its slot count.
                for (var i = 0; i < renderer.materials.Length; i++)
                {
                    newMaterials.Add(ok ? previewMaterialOk : previewMaterialError);
                }

                renderer.SetMaterials(newMaterials);
            }
        }

        public void UpdateWithHit(Vector3 playerLookHit)
        {
            // Example: a hit at (2,0,5) with an offset of (0,0.1,0) puts this object at
            // (2,-0.1,5).
            transform.position = playerLookHit - _pivotOffset;
        }

        public Vector3 GetPositionToPlace()
        {
            // This returns the root object's position, not the pivot's, so the receiver gets the
            // same point with the offset already removed.
            return transform.position;
        }

        public float GetRotationToPlace()
        {
            // eulerAngles keeps the value in the 0–360 range, so a step to −45° is returned as
            // 315°.
            return _pivot.localRotation.eulerAngles.y;
        }

        public void UpdateWithoutHit(Vector3 positionInAir)
        {
            transform.position = positionInAir - _pivotOffset;
        }

        public void SetRotation(float yRotation)
        {
            // This replaces any 45° step from Update. For wall-mounted furniture it is called
            // every frame while aiming.
            _pivot.localRotation = Quaternion.Euler(0, yRotation, 0); // apply the calculated rotation
        }

        public void DisableFurnitureDirectionArrow()
        {
            furnitureDirectionArrow.gameObject.SetActive(false);
        }

        public void DisableRotation()
        {
            _rotationIsDisabled = true;
        }

        #endregion
    }
}
