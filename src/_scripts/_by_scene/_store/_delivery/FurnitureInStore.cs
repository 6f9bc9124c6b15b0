/*
 * A networked furniture piece placed in the store. Its content id, position, Y rotation and edit
 * flag are networked. Their change callbacks build the piece from mod content once, move and
 * rotate it, and hide its visuals while it is being edited; with state authority they also save it
 * under uniqueId. Initialization replays those callbacks, because they do nothing before
 * initialization. Each day change reports the piece's power cost when that cost is positive.
 */
using _scripts._by_scene._store._advertisement;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._brand;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._common._placer;
using _scripts._by_scene._store._furniture;
using _scripts._by_scene._store._invoices._statistics;
using _scripts._by_scene._store._shelf;
using _scripts._by_scene._store._time;
using _scripts._save_system;
using Fusion;
using JaldaLor.ShopSimulatorModding.Furniture;
using Unity.VisualScripting;
using UnityEngine;
using Time = UnityEngine.Time;
using Zenject;

namespace _scripts._by_scene._store._delivery
{
    public class FurnitureInStore : NetworkBehaviourInStore, IFurnitureInStore
    {
        [SerializeField] protected FurniturePivotInStore furniturePivotInStore;

        /// <summary>
        /// Not networked. FurnitureSpawner sets it on the state authority, and it is the key used
        /// when saving.
        /// </summary>
        public string uniqueId { get; set; }

        [Networked, OnChangedRender(nameof(OnFurnitureIdChanged))]
        public NetworkString<_128> FurnitureId { get; set; }
        
        [Networked, OnChangedRender(nameof(OnPositionChanged))]
        public Vector3 Position { get; set; }
        
        [Networked, OnChangedRender(nameof(OnYRotationChanged))]
        public float YRotation { get; set; }
        
        [Networked, OnChangedRender(nameof(OnIsBeingEditedChanged))]
        public NetworkBool IsBeingEdited { get; set; }

        [Inject] protected ContentProvider ContentProvider;
        [Inject] protected DiContainer DiContainer;
        [Inject] private SignalBus _signalBus;
        [Inject] private Persistence _persistence;

        /// <summary>
        /// Set at initialization and, on the state authority only, in EndEditMode; other peers keep
        /// the initialization time.
        /// </summary>
        private float _lastEditTime;

        /// <summary>
        /// The instantiated mod furniture. It is null until SpawnFurnitureFromMod runs, and once
        /// set it blocks a second instantiation.
        /// </summary>
        protected JaldaLor.ShopSimulatorModding.Furniture.Furniture Furniture;

        protected virtual void AfterSpawnFurnitureFromMod() { }

        protected override void OnInitializeInStore()
        {
            _lastEditTime = Time.time;
            // Change callbacks that fired before initialization returned early, so they are
            // replayed here to apply the values already set at spawn.
            OnFurnitureIdChanged();
            OnPositionChanged();
            OnYRotationChanged();
            _signalBus.Subscribe<DayChangedSignal>(OnDayChangedSignal);
        }

        private void OnDayChangedSignal()
        {
            // The power cost is tracked only when it is positive; this reads Furniture, which
            // exists once the id has been applied.
            if (Furniture.GetDailyPowerCost() > 0)
            {
                InvoiceStatistics.Instance.TrackFurniturePowerCost(Furniture.id, Furniture.GetDailyPowerCost());
            }
        }

        public override void Despawned(NetworkRunner runner, bool hasState)
        {
            // The null-conditional skips the unsubscribe when no signal bus was injected.
            _signalBus?.TryUnsubscribe<DayChangedSignal>(OnDayChangedSignal);
        }

        protected void OnFurnitureIdChanged()
        {
            if (!IsInitialized())
            {
                return;
            }
            // An empty or whitespace id means there is nothing to build yet.
            if (string.IsNullOrWhiteSpace(FurnitureId.Value))
            {
                return;
            }
            // The piece is built at most once; later id changes keep the first piece.
            if (Furniture)
            {
                return;
            }
            SpawnFurnitureFromMod();
            AfterSpawnFurnitureFromMod();
        }

        private void SpawnFurnitureFromMod()
        {
            var furnitureFromMod = ContentProvider.GetFurniture(FurnitureId.Value);
            Furniture =
                DiContainer.InstantiatePrefabForComponent<JaldaLor.ShopSimulatorModding.Furniture.Furniture>(
                    furnitureFromMod, furniturePivotInStore.transform);
            // This is the first FurniturePivot under this object. furniturePivotInStore is moved
            // to its world position, and the found pivot is reset to a local zero position and
            // identity rotation, so the Y rotation applied to furniturePivotInStore turns the
            // piece around that point.
            var furniturePivot = GetComponentInChildren<FurniturePivot>().transform;
            furniturePivotInStore.transform.position = furniturePivot.position;
            furniturePivot.localPosition = Vector3.zero;
            furniturePivot.localRotation = Quaternion.identity;

            var furnitureCollider = GetComponentInChildren<FurnitureCollider>();
            var colliderFromMod = furnitureCollider.GetComponentInChildren<Collider>();
            var furnitureEditingActivity = GetComponentInChildren<FurnitureEditingActivity>();
            var otherBoxCollider = furnitureEditingActivity.GetComponent<BoxCollider>();

            // The mod's collider shape is copied onto the editing activity's interaction collider.
            // A box is placed onto the existing BoxCollider, a mesh replaces that collider with a
            // new MeshCollider, and any other collider type gets no copy.
            if (colliderFromMod is BoxCollider boxColliderFromMod)
            {
                InteractionColliderPlacer.Place(boxColliderFromMod, otherBoxCollider);
                if (furnitureFromMod.IsConstructibleSurface())
                {
                    CreateConstructibleSurfaceCollider(furnitureEditingActivity, otherBoxCollider);
                }
            }
            else if (colliderFromMod is MeshCollider meshColliderFromMod)
            {
                // Destroy takes effect at the end of the frame, so the box collider and the new
                // mesh collider briefly exist together.
                Destroy(otherBoxCollider);
                var otherMeshCollider = furnitureEditingActivity.AddComponent<MeshCollider>();
                InteractionColliderPlacer.PlaceMeshCollider(meshColliderFromMod, otherMeshCollider);
                if (furnitureFromMod.IsConstructibleSurface())
                {
                    CreateConstructibleSurfaceCollider(furnitureEditingActivity, otherMeshCollider);
                }
            }
            
            // After the copy, every collider under the mod's FurnitureCollider is disabled, so
            // interaction goes through the copied collider.
            foreach (var f in furnitureCollider.GetComponentsInChildren<Collider>())
            {
                f.enabled = false;
            }

            SetUpAccentColorsForContent.SetUp(Furniture);
            SetUpDecalsForContent.SetUp(Furniture);
            SetUpAdvertisementForContent.SetUp(Furniture.gameObject);
        }

        private void CreateConstructibleSurfaceCollider(FurnitureEditingActivity furnitureEditingActivity,
            BoxCollider boxCollider)
        {
            // A separate child on the Constructible Surface layer; passing false to SetParent
            // keeps the copied center and size relative to the editing activity.
            var gameObject = new GameObject("Constructible Surface");
            gameObject.layer = LayerMask.NameToLayer("Constructible Surface");
            var otherBoxCollider = gameObject.AddComponent<BoxCollider>();
            otherBoxCollider.center = boxCollider.center;
            otherBoxCollider.size = boxCollider.size;
            gameObject.transform.SetParent(furnitureEditingActivity.transform, false);
        }
        
        private void CreateConstructibleSurfaceCollider(FurnitureEditingActivity furnitureEditingActivity,
            MeshCollider meshCollider)
        {
            // Same as the box version, except that the local transform is reset explicitly after
            // parenting so the mesh lines up with the editing activity.
            var gameObject = new GameObject("Constructible Surface");
            gameObject.layer = LayerMask.NameToLayer("Constructible Surface");
            var otherMeshCollider = gameObject.AddComponent<MeshCollider>();
            otherMeshCollider.sharedMesh = meshCollider.sharedMesh;
            otherMeshCollider.convex = meshCollider.convex;
            gameObject.transform.SetParent(furnitureEditingActivity.transform);
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.localRotation = Quaternion.identity;
        }

        protected void OnPositionChanged()
        {
            if (!IsInitialized())
            {
                return;
            }
            // Saves on every position change; SaveFurnitureData does nothing without state
            // authority.
            transform.position = Position;
            SaveFurnitureData();
        }

        protected void OnIsBeingEditedChanged()
        {
            if (!IsInitialized())
            {
                return;
            }
            if (!Furniture)
            {
                return;
            }
            // While editing, hides every direct child of the pivot except the editing activity,
            // and shows them again afterwards.
            foreach (var furnitureTransform in furniturePivotInStore.transform)
            {
                if (!((Transform)furnitureTransform).TryGetComponent(out FurnitureEditingActivity _))
                {
                    ((Transform)furnitureTransform).gameObject.SetActive(!IsBeingEdited);
                }
            }

            // Constructible surfaces sit under the editing activity, which the loop above leaves
            // active, so they are toggled here. The true argument includes inactive ones so they
            // can be turned back on.
            foreach (var collider in furniturePivotInStore.GetComponentsInChildren<Collider>(true))
            {
                if (collider.gameObject.layer == LayerMask.NameToLayer("Constructible Surface"))
                {
                    collider.gameObject.SetActive(!IsBeingEdited);
                }
            }
        }

        protected void OnYRotationChanged()
        {
            if (!IsInitialized())
            {
                return;
            }
            if (!Furniture)
            {
                return;
            }
            // Without a FurniturePivot inside the mod piece, the rotation is neither applied nor
            // saved.
            if (!Furniture.GetComponentInChildren<FurniturePivot>())
            {
                return;
            }
            // Only the pivot turns, around the Y axis; the root object keeps its rotation.
            furniturePivotInStore.transform.localRotation = Quaternion.Euler(0, YRotation, 0);
            SaveFurnitureData();
        }

        public void StartEditMode()
        {
            if (!HasStateAuthority)
            {
                return;
            }
            // Only the state authority sets the networked flag; OnIsBeingEditedChanged then
            // applies it on every peer.
            IsBeingEdited = true;
        }

        public void EndEditMode()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            IsBeingEdited = false;
            _lastEditTime = Time.time;
        }

        /// <summary>
        /// For example, after EndEditMode at 20.0 s, interaction is allowed again only once the
        /// time passes 20.5 s.
        /// </summary>
        public bool IsInteractionAllowed()
        {
            // delay interaction to avoid that player can switch into edit mode multiple times in one button press
            return Time.time > (_lastEditTime + 0.5f);
        }

        private void SaveFurnitureData()
        {
            if (!HasStateAuthority)
            {
                return;
            }
            // Writes the current networked id, position and Y rotation under uniqueId.
            FurnitureData furnitureData = new FurnitureData(FurnitureId.ToString(), Position, YRotation);
            _persistence.SetFurnitureData(uniqueId, furnitureData);
        }
    }
}
