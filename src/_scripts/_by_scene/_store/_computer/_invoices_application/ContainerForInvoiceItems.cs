using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._invoices;
using _scripts._by_scene._store._todo_list;
using Fusion;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleLogging;
using TMPro;
using Zenject;
using UnityEngine;

namespace _scripts._by_scene._store._computer._invoices_application
{
    [NetworkBehaviourWeaved(0)]
    public class ContainerForInvoiceItems : ContainerForItems
    {
        [SerializeField]
        private InvoiceItemDetails invoiceItemDetails;
        [SerializeField]
        private GameObject pill;
        [SerializeField]
        private TMP_Text pillCount;
        [Inject]
        private TodoList todoList;
        /// <summary>
        /// Starts at 0, so the first update that finds any children counts as a change.
        /// </summary>
        private int _lastSeenInvoiceCount;

        private void UpdatePill(int count)
        {
            // The count text is written even when the badge is hidden at zero.
            pill.gameObject.SetActive(count > 0);
            pillCount.text = count.ToString();
        }

        protected override void OnUpdateInContainerForItems()
        {
            // Each spawned InvoiceItem parents itself under this container, so the child count is
            // taken as the number of invoices.
            var invoiceCount = transform.childCount;
            if (invoiceCount != _lastSeenInvoiceCount)
            {
                UpdatePill(invoiceCount);
                StopAllCoroutines();
                StartCoroutine(Coroutines.InvokeAction(() => { todoList.UpdateInvoice(invoiceCount); }, 0.5f));
            }
            // Updated after the comparison, so a change is acted on once, in the frame it is first
            // seen.
            _lastSeenInvoiceCount = invoiceCount;
        }

        protected override void OnInitializeInStore()
        {
            // Hides the badge until the first update reads the real child count.
            UpdatePill(0);
            UpdateInvoiceElements();
        }

        public void Show()
        {
            UpdateInvoiceElements();
        }

        /// <summary>
        /// Rebuilds all entries from the current daily invoices. It is called on start-up and from
        /// Show.
        /// </summary>
        private void UpdateInvoiceElements()
        {
            // Only actually run this on the state authority
            if (!HasStateAuthority) return;

            // Clear all entries, so we can reconstruct
            ClearEntries();

            // Populate
            DailyInvoices.Instance.All().ForEach(invoice =>
            {
                // Runs before the object is spawned, so the container reference and invoice data
                // are already part of its first networked state.
                var spawnedInvoiceItem = Runner.Spawn(itemPrefab, onBeforeSpawned: (_, spawnedPrefab) =>
                {
                    var spawnedInvoiceItemObject = spawnedPrefab.GetComponent<InvoiceItem>();
                    var invoiceData = new InvoiceData
                    {
                        CreatorId = invoice.GetCreatorId(),
                        InvoiceGuid = invoice.GetGuid(),
                        AmountDue = invoice.GetAmountDue(),
                        DayDue = invoice.GetSchedule().dueDay,
                        DayOfInvoice = invoice.GetSchedule().dayOfInvoice,
                        DayOfPreviousInvoice = invoice.GetSchedule().dayOfPreviousInvoice,
                        InvoiceType = invoice.GetInvoiceType()
                    };
                    // Only rent and loan invoices carry extra data. For other types the typed
                    // sections stay at their default values.
                    if (invoiceData.InvoiceType == InvoiceType.Rent)
                    {
                        invoiceData.PopulateRentData();
                    }

                    if (invoiceData.InvoiceType == InvoiceType.Loan)
                    {
                        invoiceData.PopulateLoanData();
                    }
                    
                    spawnedInvoiceItemObject.InvoiceData = invoiceData;
                    spawnedInvoiceItemObject.ContainerForInvoiceItems = this;
                });
                // Registers the item with the base container, which handles selection and
                // navigation.
                AddItem(spawnedInvoiceItem.GetComponent<InvoiceItem>());
            });
        }

        protected override void EvaluateInput()
        {
            if (InputService.GetButtonDown(RewiredConsts.Action.GoToPrevious))
            {
                // Sent as an RPC instead of changing the selection here, so the change goes
                // through the networked player object.
                FusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectPrevious(this, invoiceItemDetails);
            }

            if (InputService.GetButtonDown(RewiredConsts.Action.GoToNext))
            {
                FusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectNext(this, invoiceItemDetails);
            }
        }
    }
}
