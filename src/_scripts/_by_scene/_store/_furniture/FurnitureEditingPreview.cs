/*
 * Builds and drives the local ghost of a piece of furniture being moved. Apply clones the real
 * furniture under this object and strips networking, collision, navigation and brand/ad parts from
 * the clone. It then paints every renderer with the preview material. FurnitureEditingActivity
 * moves the root through UpdateWithHit or UpdateWithoutHit and may set the yaw, while Update lets
 * the player turn the pivot in 45-degree steps. GetPositionToPlace and GetRotationToPlace read
 * back the final root position and pivot yaw.
 */
using System.Collections.Generic;
using _scripts._by_scene._store._shelf;
using Produktivkeller.SimpleInput;
using JaldaLor.ShopSimulatorModding.Brand;
using UnityEngine;
using UnityEngine.AI;
using Zenject;

namespace _scripts._by_scene._store._furniture
{
    public class FurnitureEditingPreview : MonoBehaviour
    {
        /// <summary>
        /// This is the value the Rotate axis must reach to count as a turn. It is checked every
        /// frame with no cooldown, so holding a stick past it turns one step per frame.
        /// </summary>
        [SerializeField] private float rotationThreshold;

        [SerializeField] private Material previewMaterialOk;
        [SerializeField] private Material previewMaterialError;

        [SerializeField] private Transform furnitureDirectionArrow;

        [Inject] private InputService _inputService;

        /// <summary>
        /// _pivotOffset is the pivot's local position inside the clone, recorded once in
        /// CreateClone and subtracted from every target position. _pivot is the transform that all
        /// rotation is applied to.
        /// </summary>
        private Vector3 _pivotOffset;
        private Transform _pivot;
        private IFurnitureInStore _furnitureInStore;

        private bool _rotationIsDisabled;

        public void Apply(IFurnitureInStore furnitureInStore)
        {
            _furnitureInStore = furnitureInStore;
            CreateClone();
            SetMaterial(true);
        }

        private void CreateClone()
        {
            var parent = transform;
            // The root is moved to the furniture's position first, and the copy keeps its world
            // pose (worldPositionStays is true), so the clone starts exactly over the original.
            parent.position = _furnitureInStore.gameObject.transform.position;

            var furniture = Instantiate(_furnitureInStore.gameObject, parent, true);

            // The furniture must contain a FurniturePivotInStore; otherwise GetComponentInChildren
            // returns null and the .transform access throws.
            _pivot = furniture.GetComponentInChildren<FurniturePivotInStore>().transform;
            _pivotOffset = _pivot.localPosition;

            // Ensure furniture arrow remains on top of pivot
            furnitureDirectionArrow.SetParent(_pivot);
            furnitureDirectionArrow.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);

            {
                // Networking components are removed so the copy takes no part in Fusion
                // networking. Destroy is deferred to the end of the frame, so these components
                // still exist for the rest of Apply.
                foreach (var networkObject in furniture.GetComponentsInChildren<Fusion.NetworkObject>())
                {
                    Destroy(networkObject);
                }
            }

            {
                var networkBehaviours = furniture.GetComponentsInChildren<Fusion.NetworkBehaviour>();

                foreach (var networkBehaviour in networkBehaviours)
                {
                    Destroy(networkBehaviour);
                }
            }

            {
                // Colliders are removed so the ghost neither blocks movement nor stops the
                // placement raycast; NavMesh obstacles are removed so navigation agents ignore it.
                var colliders = furniture.GetComponentsInChildren<Collider>();

                foreach (var collider in colliders)
                {
                    Destroy(collider);
                }
            }
            
            {
                var navMeshObstacles = furniture.GetComponentsInChildren<NavMeshObstacle>();

                foreach (var navMeshObstacle in navMeshObstacles)
                {
                    Destroy(navMeshObstacle);
                }
            }
            
            {
                // Accent-colour components are removed on their own, while brand decals and ads
                // lose their whole GameObject, so those visuals disappear from the ghost.
                var brandApplyAccentColors = furniture.GetComponentsInChildren<ApplyAccentColor>();

                foreach (var applyAccentColor in brandApplyAccentColors)
                {
                    Destroy(applyAccentColor);
                }
            }

            {
                var brandApplyBrandDecals = furniture.GetComponentsInChildren<ApplyBrandDecal>();

                foreach (var brandApplyBrandDecal in brandApplyBrandDecals)
                {
                    Destroy(brandApplyBrandDecal.gameObject);
                }
            }

            {
                var anzuAds = furniture.GetComponentsInChildren<anzu.AnzuAd>();

                foreach (var anzuAd in anzuAds)
                {
                    Destroy(anzuAd.gameObject);
                }
            }
        }

        private void Update()
        {
            // Wall-mounted items set this flag so that their yaw comes only from SetRotation.
            if (_rotationIsDisabled)
            {
                return;
            }

            var rotateAxis = _inputService.GetAxis(RewiredConsts.Action.Rotate);

            // We must not use axis if mouse is used as input service as it would be everytime too > threshold
            if (_inputService.LastUsedInputType == InputType.Mouse)
            {
                rotateAxis = 0f;
            }

            bool rotateCounterClockwiseButton = _inputService.GetButtonDown(RewiredConsts.Action.RotateCounterClockwise);
            bool rotateClockwiseButton = _inputService.GetButtonDown(RewiredConsts.Action.RotateClockwise);

            // Counter-clockwise input wins if both directions fire. The new yaw snaps to a
            // multiple of 45: from 30 degrees, (30 + 45) / 45 = 1.67 rounds to 2, giving 90; from
            // 0 it gives 45.
            if (rotateCounterClockwiseButton || rotateAxis >= rotationThreshold)
            {
                Produktivkeller.SimpleAudioSolution.Access.SoundAccess.GetInstance()
                    .PlayOneShot("/SFX/Shop/Placement/Rotate", transform.position);
                _pivot.localRotation = Quaternion.Euler(0,
                    Mathf.Round((_pivot.localEulerAngles.y + 45) / 45) * 45, 0);
            }
            else if (rotateClockwiseButton || rotateAxis < -rotationThreshold)
            {
                Produktivkeller.SimpleAudioSolution.Access.SoundAccess.GetInstance()
                    .PlayOneShot("/SFX/Shop/Placement/Rotate", transform.position);
                // Same snapping, downward: from 30, (30 - 45) / 45 = -0.33 rounds to 0; from 0 it
                // gives -45, which the quaternion stores as 315.
                _pivot.localRotation =
                    Quaternion.Euler(0, Mathf.Round((_pivot.localEulerAngles.y - 45) / 45) * 45, 0);
            }
        }

        private void SetMaterial(bool ok)
        {
            // Every renderer under the preview, the clone included, has every material slot
            // replaced by the one chosen material. Renderers directly under the direction arrow
            // keep their own materials.
            foreach (var componentInChild in GetComponentsInChildren<Renderer>())
            {
                if (componentInChild.transform.parent == furnitureDirectionArrow)
                {
                    continue;
                }

                var materials = new List<Material>();

                for (int i = 0; i < componentInChild.materials.Length; i++)
                {
                    materials.Add(ok ? previewMaterialOk : previewMaterialError);
                }

                componentInChild.SetMaterials(materials);
            }
        }

        public void UpdateWithHit(Vector3 playerLookHit)
        {
            // The root is shifted back by the pivot's offset so that the pivot, not the root,
            // lands on the hit point.
            transform.position = playerLookHit - _pivotOffset;
        }

        public void UpdateWithoutHit(Vector3 positionInAir)
        {
            transform.position = positionInAir - _pivotOffset;
        }

        /// <summary>
        /// Returns the root position, not the pivot position: the last target point minus
        /// _pivotOffset.
        /// </summary>
        public Vector3 GetPositionToPlace()
        {
            return transform.position;
        }

        public void SetRotation(float yRotation)
        {
            _pivot.localRotation = Quaternion.Euler(0, yRotation, 0);
        }

        /// <summary>
        /// Returns the pivot yaw in degrees, in the 0 to 360 range of eulerAngles; for example, 315
        /// after one clockwise step from 0.
        /// </summary>
        public float GetRotationToPlace()
        {
            return _pivot.localRotation.eulerAngles.y;
        }

        public void DisableFurnitureDirectionArrow()
        {
            furnitureDirectionArrow.gameObject.SetActive(false);
        }

        public void DisableRotation()
        {
            _rotationIsDisabled = true;
        }
    }
}
