/*
 * Shows two to-do counters, one for click-and-collect orders and one for invoices, by passing
 * counts to their entries. Invoice updates are applied silently, without the pulse and sound.
 */
using _scripts._by_scene._store._common;
using UnityEngine;

namespace _scripts._by_scene._store._todo_list
{
    public class TodoList : MonoBehaviourInStore
    {
        [SerializeField] private TodoListEntry todoListEntryClickAndCollect;
        [SerializeField] private TodoListEntry todoListEntryInvoice;

        private bool _initialized;

        private void Start()
        {
            InitializeIfNecessary();
        }

        /// <summary>
        /// Both entries start hidden through Apply(0) exactly once, whether Start or an update call
        /// comes first, so a later Start cannot hide a count already shown.
        /// </summary>
        private void InitializeIfNecessary()
        {
            if (_initialized)
            {
                return;
            }

            todoListEntryClickAndCollect.Apply(0);
            todoListEntryInvoice.Apply(0);

            _initialized = true;
        }

        public void UpdateClickAndCollect(int count)
        {
            InitializeIfNecessary();
            todoListEntryClickAndCollect.Apply(count);
        }
        
        public void UpdateInvoice(int count)
        {
            InitializeIfNecessary();
            todoListEntryInvoice.Apply(count, true);
        }
    }
}
