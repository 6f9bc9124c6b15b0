/*
 * Sets up the store's trash bin. On store initialization it instantiates the trash bin prefab from
 * the content provider as a child, puts this object on the Trash Bin layer, and adds a green
 * outline and an interaction collider. When extension progression changes, the state authority
 * moves the bin onto a TrashBinMarker and destroys that marker. The outline shows only in frames
 * where ActivateOutlineForThisFrame ran before LateUpdate.
 */
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._common._placer;
using _scripts._by_scene._store._progression;
using _scripts._tools;
using Fusion;
using Produktivkeller.SimpleLogging;
using JaldaLor.ShopSimulatorModding.Environment;
using JaldaLor.ShopSimulatorModding.Trash_Bin;
using UnityEngine;
using Zenject;
using Debug = System.Diagnostics.Debug;


namespace _scripts._by_scene._store._trash_bin
{
    public class TrashBinInStore : NetworkBehaviourInStore
    {
        [SerializeField] private BoxCollider boxCollider;
        
        [Inject] private DiContainer _diContainer;
        [Inject] private SignalBus _signalBus;
        
        /// <summary>
        /// Created by CreateVisuals; until then it is null, which makes MoveToTrashBinMarker and
        /// LateUpdate return early.
        /// </summary>
        private JaldaLor.ShopSimulatorModding.Trash_Bin.TrashBin _trashBin;
        private TrashBinMarker _trashBinMarker;
        private Outline _outline;
        private bool _outlineActive;

        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<ExtensionProgressionStateChangedSignal>(OnExtensionProgressionStateChanged);
            
            CreateVisuals();
        }

        private void OnExtensionProgressionStateChanged()
        {
            MoveToTrashBinMarker();
        }

        private void MoveToTrashBinMarker()
        {
            if (!HasStateAuthority)
            {
                return;
            }
            
            if (_trashBin == null)
            {
                SLog.Debug("MoveToTrashBinMarker aborted: Trash bin reference is null.");
                return;
            }
            
            if (_trashBinMarker == null)
            {
                // Searched again when the cached marker is gone, since a destroyed Unity object
                // compares equal to null.
                _trashBinMarker = FindObjectOfType<TrashBinMarker>();
            }
            
            if (_trashBinMarker == null)
            {
                // Maybe it got destroyed already.
                return;
            }
            
            var markerTransform = _trashBinMarker.transform;
            transform.SetPositionAndRotation(markerTransform.position, markerTransform.rotation);
            
            // Destroying the marker consumes it, so later progression changes leave the bin in
            // place unless another marker exists.
            Destroy(_trashBinMarker.gameObject);
        }

        private void CreateVisuals()
        {
            // Prevents creating a second bin.
            if (_trashBin != null)
            {
                return;
            }

            // Instantiated through the DI container so the prefab's components receive their
            // injections.
            _trashBin = _diContainer.InstantiatePrefabForComponent<JaldaLor.ShopSimulatorModding.Trash_Bin.TrashBin>(
                contentProvider.GetTrashBin(), transform);
            gameObject.layer = LayerMask.NameToLayer("Trash Bin");
            GameObject gameObjectToAddOutline = _trashBin.gameObject;
            
            _outline = OutlineAdder.AddOutline(gameObjectToAddOutline, Outline.Mode.OutlineVisible);
            _outline.OutlineColor = Color.green;
            
            InteractionColliderPlacer.Place<TrashBinInteractionCollider>(_trashBin, boxCollider, true);
        }

        private void LateUpdate()
        {
            if (_trashBin == null)
            {
                return;
            }

            // Applies this frame's request and then clears it, so the outline stays on only while
            // a caller keeps asking every frame. A request made after LateUpdate shows in the next
            // frame.
            _outline.enabled = _outlineActive;
            _outlineActive = false;
        }

        public void ActivateOutlineForThisFrame()
        {
            _outlineActive = true;
        }
    }
}
