/*
 * Networked entry for a single invoice in the invoices list. Its two networked properties are the
 * owning container and the invoice data, which together make 2 + 1450 = 1452 words as weaved. When
 * the container changes, the entry moves under it in the UI. When the data changes, the guid and
 * localized type labels are rewritten. A pointer press sends a selection RPC through the local
 * player, and Select and DeselectImmediate run the select effects on this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._common._networking;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._invoices;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleLogging;
using Produktivkeller.SimpleUiKit.Core.Select.Effects;
using TMPro;
using UnityEngine.EventSystems;
using Zenject;
using UnityEngine;

namespace _scripts._by_scene._store._computer._invoices_application
{
    [NetworkBehaviourWeaved(1452)]
    public class InvoiceItem : NetworkBehaviourInStore, IPointerDownHandler, IItem
    {
        [SerializeField]
        private TMP_Text nameText;
        [SerializeField]
        private TMP_Text invoiceTypeText;

        [Networked, OnChangedRender(nameof(OnInvoiceContainerForInvoiceItemsChanged))]
        public ContainerForInvoiceItems ContainerForInvoiceItems { get; set; }
        [Networked, OnChangedRender(nameof(OnInvoiceDataChanged))]
        public InvoiceData InvoiceData { get; set; }

        [InjectOptional]
        private FusionCore _fusionCore;
        
        /// <summary>
        /// Filled lazily on the first Select or DeselectImmediate, and reused after that.
        /// </summary>
        private List<ISelectEffect> _selectEffects;


        protected override void OnInitializeInStore()
        {
            // Applies whatever state is already set when this object starts, so the entry is
            // placed and labelled without waiting for a change.
            OnInvoiceContainerForInvoiceItemsChanged();
            OnInvoiceDataChanged();
        }

        private void InitializeIfNecessary()
        {
            if (_selectEffects != null)
            {
                return;
            }
            _selectEffects = GetComponents<ISelectEffect>().ToList();
        }

        private void OnInvoiceDataChanged()
        {
            UpdateUi();
        }

        private void OnInvoiceContainerForInvoiceItemsChanged()
        {
            MoveToNewParent.MoveUiElement(transform, ContainerForInvoiceItems);
        }

        private void UpdateUi()
        {
            // Does nothing before initialization. OnInitializeInStore calls it again once the
            // object is ready.
            if (!IsInitialized()) return;
            nameText.text = InvoiceData.InvoiceGuid.Value;
            invoiceTypeText.text = InvoiceUtility.GetLocalizedInvoiceType(InvoiceData.InvoiceType);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Passes the InvoicesApplication found above this entry, so the entry has to sit
            // inside that application's hierarchy.
            _fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectInvoiceItem(GetComponentInParent<InvoicesApplication>(), this);
        }

        public void Select(bool withSound = true)
        {
            InitializeIfNecessary();
            _selectEffects.ForEach(s => s.Select());
            if (withSound)
            {
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/Select Selectable", true);
            }
        }

        public void DeselectImmediate()
        {
            InitializeIfNecessary();
            _selectEffects.ForEach(s => s.DeselectImmediate());
        }
        
        NetworkObject IItem.Object => Object;
    }
}
