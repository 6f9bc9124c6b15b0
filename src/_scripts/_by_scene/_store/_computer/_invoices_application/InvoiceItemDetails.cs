/*
 * Detail panel for the selected invoice, driven by one networked InvoiceItem reference. Each
 * change to that reference, start-up and a language change all rebuild the panel. With no item it
 * shows the empty state. Otherwise it shows the invoice name, a type-specific description and the
 * item's selection highlight. While an item is selected, the pay input sends its InvoiceData in an
 * RPC, and ResetSelection lets the state authority clear the reference.
 */
using _modules._simple_fusion._scripts._core;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._computer._invoices_application._invoice_description;
using _scripts._by_scene._store._computer._shop_application._shop_item_details;
using _scripts._by_scene._store._invoices;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using TMPro;
using Zenject;
using UnityEngine;

namespace _scripts._by_scene._store._computer._invoices_application
{
    [NetworkBehaviourWeaved(2)]
    public class InvoiceItemDetails : ItemDetails, ILocalized
    {
        [SerializeField]
        private Case noInvoiceSelected;
        [SerializeField]
        private Case invoiceSelectedCase;
        [SerializeField]
        private TMP_Text nameText;
        [SerializeField]
        private TMP_Text descriptionText;

        [Networked, OnChangedRender(nameof(OnInvoiceItemChanged))]
        public InvoiceItem InvoiceItem { get; set; }

        [Inject]
        private InputService _inputService;


        protected override void OnInitializeInStore()
        {
            OnInvoiceItemChanged();
        }

        protected override void EvaluateInput()
        {
            // Pay reads InvoiceItem, so input is ignored while nothing is selected.
            if (!InvoiceItem)
            {
                return;
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.PayInvoice))
            {
                Pay();
            }
        }

        private void OnInvoiceItemChanged()
        {
            UpdateUi();
        }

        private void UpdateUi()
        {
            // Shows the empty state both before initialization and with no selection, and clears
            // any highlighted entries first.
            if (!IsInitialized() || InvoiceItem == null)
            {
                DeselectAllImmediate();
                noInvoiceSelected.ShowImmediate();
                invoiceSelectedCase.HideImmediate();
                return;
            }

            noInvoiceSelected.HideImmediate();
            invoiceSelectedCase.ShowImmediate();
            UpdateNameText();
            // Default invoices have no formatter and get an empty description.
            if (InvoiceItem.InvoiceData.InvoiceType == InvoiceType.Default)
            {
                descriptionText.text = "";
            }
            else
            {
                var descriptionFormatter = new InvoiceDescriptionFactory().GetFormatter(InvoiceItem.InvoiceData.InvoiceType);
                descriptionText.text = descriptionFormatter.BuildFromInvoiceItem(contentProvider, InvoiceItem.InvoiceData);
            }
            // Selects the item through the base class, so the list highlight follows the networked
            // selection on every peer.
            Select(InvoiceItem);
        }

        private void UpdateNameText()
        {
            var invoiceType = InvoiceItem.InvoiceData.InvoiceType;
            // The name is the localized prefix and the guid joined by a dash. Non-default types
            // append ': ', the localized type and the formatted day of the invoice, giving for
            // example 'P-G: T D'.
            var invoiceName = $"{LocalizationService.Instance.ResolveLocalizationKey("invoice.name-prefix")}-{InvoiceItem.InvoiceData.InvoiceGuid}";

            if (invoiceType != InvoiceType.Default)
            {
                var typeName = InvoiceUtility.GetLocalizedInvoiceType(invoiceType);
                var dayText = string.Format(
                    LocalizationService.Instance.ResolveLocalizationKey("invoice.name.day-of-invoice"),
                    InvoiceItem.InvoiceData.DayOfInvoice
                );
                nameText.text = invoiceName + ": " + typeName + " " + dayText;
            }
            else
            {
                nameText.text = invoiceName ?? "";
            }
        }

        public void ResetSelection()
        {
            // Only the state authority clears the selection, since the reference is a networked
            // property it owns.
            if(!HasStateAuthority)
            {
                return;
            }
            // Setting null fires OnInvoiceItemChanged, which shows the empty state.
            InvoiceItem = null;
        }

        public void Pay()
        {
            // Sends a copy of the selected invoice's data, so the receiver gets the values as they
            // were at the moment of paying.
            fusionCore.LocalPlayer.GetComponent<_modules._simple_fusion._scripts._player.PlayerShopRPC>().RPC_PayInvoice(InvoiceItem.InvoiceData);
        }

        GameObject ILocalized.gameObject => base.gameObject;

        public void OnLanguageHasChanged()
        {
            UpdateUi();
        }
    }
}
