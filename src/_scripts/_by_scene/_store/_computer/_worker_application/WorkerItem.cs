/*
 * One entry in the worker list, holding a networked worker id, assigned role and parent container.
 * Each change handler updates this peer: the id is resolved to a Worker whose localized name is
 * shown, a role change also refreshes the details panel if it shows this item, and a container
 * change moves the element under that container. Clicking sends a selection request, while Select
 * and DeselectImmediate only run the item's own select effects.
 */
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;


using _scripts._by_scene._common._networking;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._localization;

using Fusion;
using ModestTree;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns;
using Produktivkeller.SimpleCodePatterns.Extensions;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Select.Effects;
using JaldaLor.ShopSimulatorModding.Worker;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using Worker = JaldaLor.ShopSimulatorModding.Worker.Worker;

namespace _scripts._by_scene._store._computer._worker_application
{
    public class WorkerItem : _scripts._by_scene._store._common.NetworkBehaviourInStore, IPointerDownHandler, IItem
    {
        [SerializeField] private TMP_Text nameText;

        /// <summary>
        /// NetworkString&lt;_64&gt; holds at most 64 characters, so longer ids do not fit.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnWorkerIdChanged))] [Tooltip("Defines the worker modeled.")] [HideInInspector] [SerializeField] public NetworkString<_64> WorkerId { get; set; }
        [Networked, OnChangedRender(nameof(OnRoleChanged))] [Tooltip("Defines the role that was assigned to the worker.")] [HideInInspector] [SerializeField] public Role Role { get; set; }
        [Networked, OnChangedRender(nameof(OnContainerForWorkerItemsChanged))] [Tooltip("The container is used to move the instance in the UI.\nIt is set by the ItemsContainer that is the parent.")] [HideInInspector] [SerializeField] public ContainerForWorkerItems ContainerForWorkerItems { get; set; }

        // Optional injection. Will be not the case when running in editor.
        [InjectOptional] private FusionCore _fusionCore;
        /// <summary>
        /// Null until a non-blank WorkerId has been resolved.
        /// </summary>
        private Worker _worker;

        private List<ISelectEffect> _selectEffects;

        protected override void OnInitializeInStore()
        {
            // Using only OnChanged method to avoid redundancy. This method is called even if the property was initially changed.
            OnWorkerIdChanged();
            // The worker id is handled first so that the role handler's UI refresh already has a
            // resolved worker.
            OnRoleChanged();
            OnContainerForWorkerItemsChanged();
        }

        private void InitializeIfNecessary()
        {
            if (_selectEffects != null)
                return;

            // Collected once from this GameObject; effects added later are not picked up.
            _selectEffects = GetComponents<ISelectEffect>().ToList();
        }

        private void OnWorkerIdChanged()
        {
            // A blank id leaves the previous worker and name untouched.
            if (string.IsNullOrWhiteSpace(WorkerId.Value))
                return;

            _worker = contentProvider.GetWorker(WorkerId.Value);
            UpdateUi();
        }

        private void OnRoleChanged()
        {
            UpdateUi();

            // Update the details. In case the item that is currently being shown is the same.
            var workerItemDetails = GetComponentInParent<WorkerApplication>()?.GetComponentInChildren<WorkerItemDetails>();
            if (workerItemDetails && workerItemDetails.WorkerItem == this)
                workerItemDetails.WorkerRoleHasChanged();
        }

        private void OnContainerForWorkerItemsChanged()
        {
            // The container is a networked reference, so each peer reparents the UI element
            // itself.
            MoveToNewParent.MoveUiElement(transform, ContainerForWorkerItems);
        }

        private void UpdateUi()
        {
            if (!_worker)
                return;

            nameText.text = contentLocalization.ResolveWorkerName(_worker);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // The request carries the parent WorkerApplication and this item and goes through the
            // local player's PlayerShopRPC component.
            _fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectWorker(GetComponentInParent<WorkerApplication>(), this);
        }

        public void Select(bool withSound = true)
        {
            InitializeIfNecessary();
            _selectEffects.ForEach(s => s.Select());

            // Callers pass false to apply the selected look without the select sound.
            if (withSound)
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/Select Selectable");
        }

        public void DeselectImmediate()
        {
            InitializeIfNecessary();
            _selectEffects.ForEach(s => s.DeselectImmediate());
        }

        public Worker GetWorker()
        {
            return _worker;
        }
    }
}
