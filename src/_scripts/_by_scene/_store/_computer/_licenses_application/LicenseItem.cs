/*
 * Represents one license as a networked entry in the license list. The license id, the unlock flag
 * and the parent container are replicated, and their change handlers resolve the license and show
 * its name, toggle the unlockable indicator, and move the UI element under that container. Only
 * the state authority recomputes CanBeUnlocked each update, and other peers receive the value
 * through replication. A pointer press goes out as an RPC on the local player rather than
 * selecting directly. Select and DeselectImmediate drive the ISelectEffect components on the same
 * object.
 */
using System.Linq;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleUiKit.Core.Select.Effects;
using JaldaLor.ShopSimulatorModding.License;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._common._networking;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._license;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace _scripts._by_scene._store._computer._licenses_application
{
    public class LicenseItem : NetworkBehaviourInStore, IPointerDownHandler, IItem
    {
        [SerializeField] private TMP_Text nameText;

        [SerializeField] private GameObject canBeUnlocked;

        [Networked, OnChangedRender(nameof(OnLicenseIdChanged))]
        public NetworkString<_64> LicenseId { get; set; }

        [Networked, OnChangedRender(nameof(OnCanBeUnlockedChanged))]
        public NetworkBool CanBeUnlocked { get; set; }
        
        [Networked, OnChangedRender(nameof(OnContainerForLicenseItemsChanged))]
        public ContainerForLicenseItems ContainerForLicenseItems { get; set; }

        [InjectOptional] private FusionCore _fusionCore;

        [InjectOptional] private LicenseManager _licenseManager;

        private License _license;

        private System.Collections.Generic.List<ISelectEffect> _selectEffects;

        /// <summary>
        /// Runs all three change handlers once so that the UI reflects networked values that were
        /// already set when the object initialized.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            OnLicenseIdChanged();
            OnContainerForLicenseItemsChanged();
            OnCanBeUnlockedChanged();
        }

        /// <summary>
        /// Collects the select effects lazily on the first select or deselect and caches them from
        /// then on.
        /// </summary>
        private void InitializeIfNecessary()
        {
            if (_selectEffects != null) return;
            _selectEffects = GetComponents<ISelectEffect>().ToList();
        }

        protected override void OnUpdate()
        {
            // Only the state authority writes the networked flag, which keeps a single writer. The
            // license must also be resolved first.
            if (!Object || !HasStateAuthority) return;
            if (!IsInitialized() || !_license) return;
            CanBeUnlocked = _licenseManager.CanBeUnlocked(_license);
        }

        private void OnLicenseIdChanged()
        {
            // An empty id means no license has been assigned yet, so the previously resolved
            // license and its text stay as they are.
            if (string.IsNullOrWhiteSpace(LicenseId.Value))
            {
                return;
            }
            _license = contentProvider.GetLicense(LicenseId.Value);
            UpdateUi();
        }
        
        private void OnCanBeUnlockedChanged()
        {
            canBeUnlocked.SetActive(CanBeUnlocked);
        }

        private void OnContainerForLicenseItemsChanged()
        {
            MoveToNewParent.MoveUiElement(transform, ContainerForLicenseItems);
        }
        
        private void UpdateUi()
        {
            if (!IsInitialized() || !_license) return;
            nameText.text = contentLocalization.ResolveLicenseName(_license);
        }

        public License GetLicense()
        {
            return _license;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // The selection request carries the LicenseApplication found among the parents
            // together with this item.
            _fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectLicenseItem(GetComponentInParent<LicenseApplication>(),this);
        }

        #region IItem Implementation

        /// <summary>
        /// Explicit interface implementation that exposes the behaviour's NetworkObject to IItem
        /// callers.
        /// </summary>
        NetworkObject IItem.Object => Object;

        public void Select(bool withSound = true)
        {
            InitializeIfNecessary();
            _selectEffects.ForEach(s => s.Select());
            
            // Callers pass false to change the highlight silently.
            if (withSound)
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/Select Selectable");
        }

        public void DeselectImmediate()
        {
            InitializeIfNecessary();
            _selectEffects.ForEach(s => s.DeselectImmediate());
        }

        #endregion
    }
}
