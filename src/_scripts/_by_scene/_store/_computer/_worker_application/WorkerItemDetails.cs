/*
 * Shows the details of the worker item selected in the worker application and offers hire and fire
 * actions. The selected item is a networked reference; whenever it changes, the shop level or
 * statistics change, the language changes, or WorkerItem reports a role change through
 * WorkerRoleHasChanged, UpdateUi rebuilds the panel from the item's worker. Hire and fire buttons
 * and their inputs send role assignments through the local player's PlayerShopRPC component.
 */
#region

using Produktivkeller.SimpleCodePatterns.Extensions;


using _modules._simple_fusion._scripts._player;


using _scripts._by_scene._common._networking;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._computer._description_builder;
using _scripts._by_scene._store._computer._shop_application._shop_item_details;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._shop_level;
using _scripts._by_scene._store._statistics;
using _scripts._save_system;

using Fusion;
using ModestTree;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using JaldaLor.ShopSimulatorModding.Worker;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using WorkerItem = _scripts._by_scene._store._computer._worker_application.WorkerItem;

#endregion

namespace _scripts._by_scene._store._computer._worker_application
{
    public class WorkerItemDetails : ItemDetails, ILocalized
    {
        [SerializeField] private Case noItemSelectedCase;
        [SerializeField] private Case itemSelectedCase;

        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descriptionText;

        [SerializeField] private Button hireAsCashierButton;
        [SerializeField] private Button hireAsRestockerButton;
        [SerializeField] private Button fireButton;

        /// <summary>
        /// Set to null by ResetSelection; any change calls OnWorkerItemChanged on each peer.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnWorkerItemChanged))] [Tooltip("This defines what is currently being shown.")] [HideInInspector] [SerializeField] public WorkerItem WorkerItem { get; set; }

        [Inject] private SignalBus _signalBus;
        [Inject] private InputService _inputService;

        protected override void OnInitializeInStore()
        {
            // The requirements part of the description depends on the shop level taken from the
            // statistics, so both signals trigger a rebuild.
            _signalBus.Subscribe<ShopLevelChangedSignal>(OnShopLevelChangedSignal);
            _signalBus.Subscribe<StatisticsChangedSignal>(OnStatisticsChangedSignal);

            // Using only OnChanged method to avoid redundancy. This method is called even if the property was initially changed.
            OnWorkerItemChanged();
        }

        protected override void EvaluateInput()
        {
            if (!WorkerItem)
                return;

            // Each input repeats the visibility rule of its button: hiring needs an unhired worker
            // that offers the role, and firing needs an assigned role.
            if (_inputService.GetButtonDown(104) && WorkerItem.Role == Role.None && WorkerItem.GetWorker() != null && WorkerItem.GetWorker().GetRoles().Contains(Role.Cashier))
                HireAsCashier();

            if (_inputService.GetButtonDown(106) && WorkerItem.Role == Role.None && WorkerItem.GetWorker() != null && WorkerItem.GetWorker().GetRoles().Contains(Role.Restocker))
                HireAsRestocker();

            if (_inputService.GetButtonDown(82) && WorkerItem.Role != Role.None)
                Fire();
        }

        private void OnWorkerItemChanged()
        {
            UpdateUi();
        }

        private void OnShopLevelChangedSignal()
        {
            UpdateUi();
        }

        private void OnStatisticsChangedSignal()
        {
            UpdateUi();
        }

        public void OnLanguageHasChanged()
        {
            UpdateUi();
        }

        public void WorkerRoleHasChanged()
        {
            UpdateUi();
        }

        private void UpdateUi()
        {
            // Covers the time before initialization, no selection, and an item whose worker id is
            // not resolved yet; all of them show the empty case and deselect every entry.
            if (!IsInitialized() || WorkerItem == null || WorkerItem.GetWorker() == null)
            {
                DeselectAllImmediate();
                noItemSelectedCase.ShowImmediate();
                itemSelectedCase.HideImmediate();

                return;
            }

            var worker = WorkerItem.GetWorker();

            noItemSelectedCase.HideImmediate();
            itemSelectedCase.ShowImmediate();

            nameText.text = contentLocalization.ResolveWorkerName(worker);

            descriptionText.text = BuildDescription(WorkerItem, worker);
            // The fire button appears only for a hired worker and the hire buttons only for an
            // unhired worker that lists that role, so the two groups are never visible together.
            fireButton.gameObject.SetActive(WorkerItem.Role != Role.None);

            hireAsCashierButton.gameObject.SetActive(WorkerItem.Role == Role.None && worker.GetRoles().Contains(Role.Cashier));
            hireAsRestockerButton.gameObject.SetActive(WorkerItem.Role == Role.None && worker.GetRoles().Contains(Role.Restocker));

            // Make things look selected.
            Select(WorkerItem);
        }

        /// <summary>
        /// Builds the text in sections separated by blank lines: localized description, daily cost
        /// formatted as money, possible roles, current role, and the shop level requirement. Labels
        /// are bold, and an empty role list or no assigned role is shown as a dash.
        /// </summary>
        private string BuildDescription(WorkerItem workerItem, Worker worker)
        {
            var description = "";
            description += contentLocalization.ResolveWorkerDescription(worker);

            description += "\n\n" + BoldText.ApplyTo(LocalizationService.Instance.ResolveLocalizationKey("worker-application.details.cost-per-day")) + " " +
                           Money.Instance.Format(worker.GetCostPerDay());

            description += "\n\n" + BoldText.ApplyTo(LocalizationService.Instance.ResolveLocalizationKey("worker-application.details.roles")) + " ";

            if (worker.GetRoles().IsEmpty())
            {
                description += "-";
            }
            else
            {
                // Roles are joined with commas; for Cashier and Restocker the keys
                // worker-roles.Cashier and worker-roles.Restocker give "first, second".
                for (var i = 0; i < worker.GetRoles().Count; i++)
                {
                    if (i > 0)
                        description += ", ";

                    description += LocalizationService.Instance.ResolveLocalizationKey($"worker-roles.{worker.GetRoles()[i]}");
                }
            }

            description += "\n\n" + BoldText.ApplyTo(LocalizationService.Instance.ResolveLocalizationKey("worker-application.details.state")) + " ";

            if (workerItem.Role == Role.None)
            {
                description += "-";
            }
            else
            {
                description += LocalizationService.Instance.ResolveLocalizationKey($"worker-roles.{workerItem.Role}");
            }

            description += "\n\n";
            // The requirements header reuses the license application's localization key.
            description += BoldText.ApplyTo(LocalizationService.Instance.ResolveLocalizationKey("license-application.details.requirements")) + "\n\n";
            var statisticsSnapshot = Statistics.Instance.GetCompleteStatisticsSnapshot();

            var isFirstCriteria = true;
            // The current shop level is the level-up count plus one, so with zero level-ups the
            // player is at level 1, passed along with the worker's required level; isFirstCriteria
            // is passed by reference so the formatter can track the first entry.
            description += RequirementFormatter.FormatRequirement(ref isFirstCriteria, statisticsSnapshot.ShopLevelUps + 1, WorkerItem.GetWorker().GetRequiredShopLevel(), "license-application.details.requirements.shop-level");

            return description;
        }

        // Called from outside (Button).
        public void HireAsCashier()
        {
            // The sound plays on this peer right away, before and regardless of what the request
            // leads to.
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Worker/Hire");
            fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_AssignRole(this, Role.Cashier);
        }

        // Called from outside (Button).
        public void HireAsRestocker()
        {
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Worker/Hire");
            fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_AssignRole(this, Role.Restocker);
        }

        // Called from outside (Button).
        public void Fire()
        {
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Worker/Fire");
            // Firing is the same request with Role.None.
            fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_AssignRole(this, Role.None);
        }

        // Called from outside.
        public void ResetSelection()
        {
            // Only the state authority may write the networked selection; elsewhere this does
            // nothing.
            if (!HasStateAuthority)
                return; // Authority only.

            // Cannot select a null item -> Will deselect current item if there is one.
            WorkerItem = null;
        }
    }
}
