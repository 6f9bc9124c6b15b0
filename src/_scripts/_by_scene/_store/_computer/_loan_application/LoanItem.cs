/*
 * Shows one entry in the loan list. Its container and LoanData are networked, and their change
 * hooks re-parent the UI element and refresh its texts on every peer. When the data of the entry
 * now shown in LoanItemDetails changes, that panel is informed. A click becomes a selection RPC
 * through the local player. Select and DeselectImmediate drive the select effects attached to the
 * same object.
 */
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._common._networking;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleUiKit.Core.Select.Effects;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace _scripts._by_scene._store._computer._loan_application
{
    public class LoanItem : NetworkBehaviourInStore, IPointerDownHandler, IItem
    {
        NetworkObject IItem.Object => Object;
        
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text amountText;

        [Networked, OnChangedRender(nameof(OnContainerForLoanItemsChanged)), Editable(false)]
        public ContainerForLoanItems ContainerForLoanItems { get; set; }
        [Networked, OnChangedRender(nameof(OnLoanDataChanged)), Editable(false)]
        public ref LoanData LoanData => ref MakeRef<LoanData>();
    
        [InjectOptional] private FusionCore _fusionCore;
        
        private List<ISelectEffect> _selectEffects;
    
        /// <summary>
        /// Change hooks fire only for later changes, so both hooks run here once to apply values
        /// that were set before spawn.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            OnContainerForLoanItemsChanged();
            OnLoanDataChanged();
        }

        /// <summary>
        /// The select effects are collected on first use and cached in _selectEffects.
        /// </summary>
        private void InitializeIfNecessary()
        {
            if (_selectEffects is not null)
                return;
        
            _selectEffects = GetComponents<ISelectEffect>().ToList();
        }
    
        private void OnContainerForLoanItemsChanged()
        {
            MoveToNewParent.MoveUiElement(transform, ContainerForLoanItems);
        }
    
        private void OnLoanDataChanged()
        {
            UpdateUi();

            // Each network object is checked before use, since the container or the details panel
            // may not be spawned yet when this hook runs.
            if (Object && ContainerForLoanItems && ContainerForLoanItems.Object)
            {
                var loanItemDetails = ContainerForLoanItems.GetLoanItemDetails();
                // Only the entry the panel currently shows informs it, so changes to other entries
                // leave the panel alone.
                if (loanItemDetails.Object && loanItemDetails.LoanItem == this)
                {
                    loanItemDetails.InformAboutLoanDataChange();
                }
            }
        }

        private void UpdateUi()
        {
            // Before initialization the texts are left untouched, because the content provider and
            // localization are not used yet.
            if (!IsInitialized())
                return;
            var loanId = LoanData.LoanId.Value;
            var loan = contentProvider.GetLoanById(loanId);
            nameText.text = contentLocalization.ResolveLoanName(loan);
            // The amount comes from the loan definition looked up by LoanId, not from
            // LoanData.AmountInCents.
            amountText.text = Money.Instance.Format(loan.amountInCents);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Selection is requested through the local player's RPC component, which is passed the
            // enclosing LoanApplication found up the hierarchy.
            _fusionCore.LocalPlayer
                .GetComponent<PlayerShopRPC>()
                .RPC_SelectLoanItem(GetComponentInParent<LoanApplication>(), this);
        }
        
        public void Select(bool withSound = true)
        {
            InitializeIfNecessary();
        
            _selectEffects.ForEach(s => s.Select());
        
            // Passing false applies the visual effects without playing the select sound.
            if (withSound)
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/Select Selectable");
        }

        public void DeselectImmediate()
        {
            InitializeIfNecessary();
        
            _selectEffects.ForEach(s => s.DeselectImmediate());
        }
    }
}
