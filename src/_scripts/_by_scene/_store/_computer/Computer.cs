/*
 * Switches which of several on-screen applications a store computer shows, keeping the choice in
 * one networked id so every peer displays the same one. Buttons and the close input only send
 * requests: each goes through the local player's PlayerComputerRPC component, and application
 * requests are dropped unless the local player is the one recorded as using the computer. When the
 * id changes, each peer kills all applications and launches the one mapped to the new id, or none
 * for None.
 */
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using Bewildered;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Extensions;
using Produktivkeller.SimpleInput;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._computer
{
    public class Computer : NetworkBehaviour
    {
        /// <summary>
        /// Looked up by the current id whenever it is not None, so each id that can be selected
        /// needs an entry here.
        /// </summary>
        [SerializeField] private UDictionary<ComputerApplicationId, ComputerApplication> computerApplicationsById;

        /// <summary>
        /// Fusion calls OnComputerApplicationIdChanged on each peer when this value changes, which
        /// is how the shown application follows it.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnComputerApplicationIdChanged))]
        [Tooltip("This enum identifies the computer application that is being shown (e.g. the shop application or the license application).")]
        [HideInInspector]
        [SerializeField]
        public ComputerApplicationId ComputerApplicationId { get; set; }

        [Inject] private FusionCore _fusionCore;
        [Inject] private PlayerManager _playerManager;
        [Inject] private InputService _inputService;

        public override void Spawned()
        {
            // Only the state authority writes networked state, so other peers keep the value they
            // received and show that.
            if (HasStateAuthority)
                // Have to do it like this because of a weird Fusion bug where [HideInInspector] applied properties would be reset when pressing play in editor.
                ComputerApplicationId = ComputerApplicationId.None;

            // Applies the current id on this peer right after spawn; on the authority that is
            // None, so all applications start hidden.
            ShowCorrectApplication();
        }

        private void Update()
        {
            // Injection may not have happened yet, so input is ignored until the service exists.
            if (_inputService == null)
                return;

            // The close input goes through CloseApplication, so pressing it while someone else
            // uses the computer only logs a message.
            if (_inputService.GetButtonDown(166))
                CloseApplication();
        }

        private void ShowCorrectApplication()
        {
            // Hiding every application first leaves at most one visible after the launch below.
            computerApplicationsById.Values.ForEach(c => { c.Kill(); });

            if (ComputerApplicationId != ComputerApplicationId.None)
                computerApplicationsById[ComputerApplicationId].Launch();
        }

        private void OnComputerApplicationIdChanged()
        {
            ShowCorrectApplication();
        }

        // Called from outside (Button).
        public void LaunchShopApplication()
        {
            ClickOnApplicationExe(ComputerApplicationId.Shop);
        }

        // Called from outside (Button).
        public void LaunchManagementApplication()
        {
            // The management button maps to the Store id.
            ClickOnApplicationExe(ComputerApplicationId.Store);
        }

        // Called from outside (Button).
        public void LaunchConstructionApplication()
        {
            ClickOnApplicationExe(ComputerApplicationId.Construction);
        }

        // Called from outside (Button).
        public void LaunchLicensesApplication()
        {
            ClickOnApplicationExe(ComputerApplicationId.License);
        }

        // Called from outside (Button).
        public void LaunchNewsApplication()
        {
            ClickOnApplicationExe(ComputerApplicationId.News);
        }

        // Called from outside (Button).
        public void LaunchClickAndCollectApplication()
        {
            ClickOnApplicationExe(ComputerApplicationId.ClickAndCollect);
        }

        // Called from outside (Button).
        public void LaunchInvoicesApplication()
        {
            ClickOnApplicationExe(ComputerApplicationId.Invoices);
        }

        // Called from outside (Button).
        public void LaunchWorkerApplication()
        {
            ClickOnApplicationExe(ComputerApplicationId.Worker);
        }

        // Called from outside (Button).
        public void LaunchLoanApplication()
        {
            ClickOnApplicationExe(ComputerApplicationId.Loan);
        }

        // Called from outside.
        public void Exit()
        {
            // Unlike the application requests, exiting does not check who is using the computer
            // before sending.
            _playerManager.GetLocalPlayer().GetComponent<PlayerComputerRPC>().RPC_RequestToExitComputer(this);
        }

        // Called from outside.
        public void ClickOnApplicationExe(ComputerApplicationId computerApplicationId)
        {
            // The player using the computer is read from the interaction target on this object or
            // a parent.
            var playerRefThatIsUsingComputer = GetComponentInParent<MultiplayerInteractionTarget>().PlayerRef;

            if (playerRefThatIsUsingComputer != _fusionCore.LocalPlayerRef)
            {
                Debug.Log($"Can't start application. The computer is currently being used by [{playerRefThatIsUsingComputer}].");

                return;
            }

            // The request is sent through the local player's own RPC component together with this
            // computer and the chosen id.
            _playerManager.GetLocalPlayer().GetComponent<PlayerComputerRPC>().RPC_StartApplicationOnComputer(this, computerApplicationId);
        }

        // Called from outside.
        public void CloseApplication()
        {
            var playerRefThatIsUsingComputer = GetComponentInParent<MultiplayerInteractionTarget>().PlayerRef;

            if (playerRefThatIsUsingComputer != _fusionCore.LocalPlayerRef)
            {
                Debug.Log($"Can't close application. The computer is currently being used by [{playerRefThatIsUsingComputer}].");

                return;
            }

            _playerManager.GetLocalPlayer().GetComponent<PlayerComputerRPC>().RPC_CloseApplicationOnComputer(this);
        }
    }
}
