/*
 * List container that keeps one spawned item for each current click-and-collect order. On the
 * state-authority peer, Show matches the existing child items against the orders by hash, clears
 * items whose order is gone, and spawns items for new orders with their data set before spawning.
 * Each update it passes the child count to the to-do list and shows a pill with the number of
 * items not yet accepted, but only when those numbers change. Previous and next input is sent on
 * as selection RPCs.
 */
using System.Linq;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._click_and_collect;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._todo_list;
using Fusion;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._computer._click_and_collect_application
{
    public class ContainerForClickAndCollectItems : ContainerForItems
    {
        private const int SelectPreviousAction = 63;
        private const int SelectNextAction = 64;

        [SerializeField] private ClickAndCollectItemDetails clickAndCollectItemDetails;
        [SerializeField] private GameObject pill;
        [SerializeField] private TMP_Text pillCount;

        [Inject] private ClickAndCollectOrders clickAndCollectOrders;
        [Inject] private TodoList todoList;

        /// <summary>
        /// The last counts seen, so the to-do list and the pill are updated only on change; both
        /// start at zero.
        /// </summary>
        private int _lastCount;
        private int _lastNotAccepted;
        
        /// <summary>
        /// The pill starts hidden, which matches _lastNotAccepted starting at zero.
        /// </summary>
        public override void Spawned()
        {
            UpdatePillWithCount(0);
        }

        protected override void OnUpdateInContainerForItems()
        {
            // Counts every child transform, while the not-accepted count skips entries that have
            // no network object.
            var count = transform.childCount;
            var notAccepted = GetComponentsInChildren<ClickAndCollectItem>()
                .Count(c => c && c.Object && !c.Accepted);

            if (count != _lastCount)
            {
                todoList.UpdateClickAndCollect(count);
            }

            if (notAccepted != _lastNotAccepted)
            {
                UpdatePillWithCount(notAccepted);
            }

            _lastCount = count;
            _lastNotAccepted = notAccepted;
        }

        /// <summary>
        /// A count of zero hides the pill; for example, 3 shows it with the text "3".
        /// </summary>
        private void UpdatePillWithCount(int count)
        {
            pill.gameObject.SetActive(count > 0);
            pillCount.text = count.ToString();
        }

        public void Show()
        {
            if (!IsInitialized())
            {
                return;
            }
            
            if (!HasStateAuthority)
            {
                return;
            }

            var clickAndCollectItems = GetComponentsInChildren<ClickAndCollectItem>().ToList();
            var clickAndCollectOrderList = clickAndCollectOrders.GetCurrentOrders();
            // Items whose hash matches no current order are cleared; for example, with items A and
            // B and orders B and C, only A is cleared.
            var itemsWithoutOrder = clickAndCollectItems
                .Where(c => clickAndCollectOrderList.All(c2 => c2.Hash != c.ClickAndCollectHash.Value)).Select<ClickAndCollectItem, IItem>(c => c).ToList();
            ClearEntries(itemsWithoutOrder);
            // An order gets a new item only if no live item carries its hash, so in the same
            // example only C is spawned. Entries without a network object count as absent.
            clickAndCollectOrderList.Where(clickAndCollectOrder => clickAndCollectItems.All(c => !(c && c.Object) || c.ClickAndCollectHash != clickAndCollectOrder.Hash)).ToList().ForEach(a =>
            {
                // The callback sets the networked fields before the object is spawned, so peers
                // receive the order data in its first state.
                var networkObject = Runner.Spawn(itemPrefab, null, null, null, (runner, o) =>
                {
                    var clickAndCollectItem = o.GetComponent<ClickAndCollectItem>();
                    clickAndCollectItem.ContainerForClickAndCollectItems = this;
                    clickAndCollectItem.ClickAndCollectHash = a.Hash;
                    clickAndCollectItem.ClickAndCollectOrderTime = a.OrderTimeAsMinutesSinceMidnight;
                    foreach (var article in a.ClickAndCollectArticles)
                    {
                        clickAndCollectItem.ClickAndCollectArticleList.Add(article);
                    }
                });
                AddItem(networkObject.GetComponent<ClickAndCollectItem>());
            });
        }

        /// <summary>
        /// The two inputs are checked separately, so pressing both in one frame sends a previous
        /// RPC and then a next RPC.
        /// </summary>
        protected override void EvaluateInput()
        {
            if (InputService.GetButtonDown(SelectPreviousAction))
            {
                FusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectPrevious(this, clickAndCollectItemDetails);
            }

            if (InputService.GetButtonDown(SelectNextAction))
            {
                FusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectNext(this, clickAndCollectItemDetails);
            }
        }
    }
}
