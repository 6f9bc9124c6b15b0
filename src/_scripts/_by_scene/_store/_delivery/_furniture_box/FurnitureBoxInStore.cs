/*
 * Networked furniture box placed in the store. On initialization it instantiates the box visual
 * under the interpolation target and copies the visual's box collider shape onto its own
 * interaction colliders. It then disables the visual's collider, adds an outline, syncs the open
 * state and label, and saves itself. FurnitureId and IsOpen are networked. A change to IsOpen sets
 * the Animator's IsOpen flag, or, when the visual has no Animator, scales the visual to zero or
 * back to its first scale over half a second. Saving writes the id, position and rotation to
 * Persistence under furnitureBoxId, but only on the state authority, either at once or after a
 * delay.
 */
using System.Linq;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._common._placer;
using _scripts._by_scene._store._delivery._common_box;
using _scripts._save_system;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleLocalization;
using JaldaLor.ShopSimulatorModding.Box;
using JaldaLor.ShopSimulatorModding.Furniture;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._delivery._furniture_box
{
    public class FurnitureBoxInStore : CommonBoxInStore
    {
        //-------------------------------------------------- Serialized Fields -------------------------------------------------//

        #region Serialized Fields

        [Networked] [UnityEngine.Scripting.Preserve] public NetworkString<_128> FurnitureId { get; set; }
        /// <summary>
        /// This is the key used in Persistence by both saving and removal. It is not networked.
        /// </summary>
        public string furnitureBoxId;
        [Networked, OnChangedRender(nameof(OnIsOpenChanged))] [UnityEngine.Scripting.Preserve] public NetworkBool    IsOpen      { get; set; }

        #endregion

        //---------------------------------------------------- Dependencies --------------------------------------------------//

        #region Dependencies

        [Inject] private DiContainer   _diContainer;
        [Inject] private Persistence   _persistence;

        #endregion

        //------------------------------------------------------ Others --------------------------------------------------------//

        #region Others

        private FurnitureBox _furnitureBox;
        /// <summary>
        /// This is captured the first time the scale is animated; a value of default means it has
        /// not been captured yet.
        /// </summary>
        private Vector3      _initialLocalScale;

        #endregion

        //------------------------------------------------- Implementation ---------------------------------------------------//

        #region Implementation

        protected override void OnInitializeInStore()
        {
            // These colliders are collected before the visual is instantiated, so the visual's own
            // colliders are not in the list.
            var colliders = GetComponentsInChildren<BoxCollider>().ToList();
            _furnitureBox = _diContainer.InstantiatePrefabForComponent<FurnitureBox>(contentProvider.GetFurnitureBox(), GetInterpolationTarget());
            
            var targetCollider = _furnitureBox.GetComponentInChildren<BoxCollider>();
            targetCollider.enabled = false;
            
            foreach (var interactionCollider in colliders)
            {
                // Only the target's local position is added; its local rotation and scale are not
                // applied. Example: a center of (0,0.5,0) with a local position of (0,0.1,0) gives
                // (0,0.6,0).
                interactionCollider.center = targetCollider.center + targetCollider.transform.localPosition;
                interactionCollider.size = targetCollider.size;
            }
            
            gameObject.AddOutlineForMultiplayerInteractionTarget(Outline.Mode.OutlineVisible);
            
            InitializeWithVisuals(colliders, _furnitureBox);
            OnIsOpenChanged(); // new player joined or user was already in store, make sure everything is synced
            UpdateLabel();
            // It saves once now and again after the default one-second delay, so the record is
            // refreshed after any early movement.
            SaveFurnitureBoxDataInstant();
            SaveFurnitureBoxDataWithDelay();
        }

        private void UpdateLabel()
        {
            if (!_furnitureBox)
                return;
            
            // An empty or whitespace id leaves the label text as it is.
            if (string.IsNullOrWhiteSpace(FurnitureId.Value))
                return;
            
            var t = contentLocalization.ResolveShopItemName(contentProvider.GetFurniture(FurnitureId.Value));
            SetText(t);
        }
        
        private void SetText(string t)
        {
            if (!_furnitureBox)
                return;

            var textFields = _furnitureBox.GetComponentsInChildren<TMPro.TMP_Text>();
            foreach (var textField in textFields)
            {
                // The font is applied only when the FontSetter singleton exists; the text is set
                // either way.
                if (FontSetter.Instance)
                {
                    FontSetter.Instance.Set(textField);
                }
                textField.text = t;
            }
            
        }
        
        private void OnIsOpenChanged()
        {
            if (!_furnitureBox)
                return;

            var animator = _furnitureBox.GetComponentInChildren<Animator>();
            if (animator)
            {
                // Only the first Animator found under the visual is driven.
                animator.SetBool("IsOpen", IsOpen);
            }
            else
            {
                // The scale is captured before the first lerp and kept afterwards. Opening lerps
                // from the current scale to zero, and closing lerps back to the captured scale,
                // each over 0.5 s with EaseInOutQuart.
                if (_initialLocalScale == default) _initialLocalScale = _furnitureBox.transform.localScale;
                    _furnitureBox.StartCoroutine(
                        Coroutines.AsynchronousLerpValue(SetLocalScale, _furnitureBox.transform.localScale,
                        IsOpen ? Vector3.zero : _initialLocalScale, 0.5f, MappingFunctionType.EaseInOutQuart));
            }
            
            UpdateLabel();
        }
        
        private void SetLocalScale(Vector3 localScale)
        {
            if (!_furnitureBox)
                return;
            
            // This is called on every lerp step and checks each time that the visual still exists.
            _furnitureBox.transform.localScale = localScale;
        }
        
        public void SaveFurnitureBoxDataWithDelay(float delay = 1f)
        {
            // The coroutine runs on this object, so if it is deactivated or destroyed before the
            // delay ends, Unity stops the coroutine and nothing is saved.
            StartCoroutine(Coroutines.InvokeAction(SaveFurnitureBoxDataInstant, delay));
        }
        
        private void SaveFurnitureBoxDataInstant()
        {
            // Peers without state authority never write furniture box data.
            if (!HasStateAuthority)
                return;
            
            // The position and rotation come from GetBox()'s transform, not from this component's
            // transform.
            var furnitureBoxData = new FurnitureBoxData(FurnitureId.Value, GetBox().transform.position, GetBox().transform.rotation);
            _persistence.AddFurnitureBoxData(furnitureBoxId, furnitureBoxData);
        }

        public void RemoveFurnitureBoxFromPersistence()
        {
            // Unlike saving, removal has no authority check.
            _persistence.RemoveFurnitureBoxData(furnitureBoxId);
        }

        #endregion
    }
}
