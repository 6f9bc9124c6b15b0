/*
 * Collects local look, move, jump and crouch input every frame into one Input struct and hands it
 * to the Fusion runner once per tick. BeforeUpdate adds each frame's move axes and ORs in button
 * states, while look deltas go through a smoothing accumulator that OnInput drains in tick
 * alignment. OnInput normalizes movement, fills in the look delta, submits the struct and raises
 * resetInput, so the next BeforeUpdate starts a fresh accumulation. While first-person controls
 * are blocked nothing is added, so the following tick carries no movement or buttons.
 */
using System.Collections.Generic;
using _scripts._tools;
using Fusion;
using Fusion.Addons.SimpleKCC;
using Fusion.Sockets;
using Produktivkeller.SimpleInput;
using UnityEngine;
using Zenject;
using Input = _modules._simple_fusion._scripts._input.Input;
using NetworkInputButtons = _modules._simple_fusion._scripts._input.PlayerButtons;

namespace _modules._simple_fusion._scripts._player
{
    public class InputManager : SimulationBehaviour, IBeforeUpdate, INetworkRunnerCallbacks
    {
        /// <summary>
        /// Action ids passed to the input service for axis and button reads.
        /// </summary>
        private const int MoveXAction = 112;
        private const int MoveYAction = 113;
        private const int LookXAction = 114;
        private const int LookYAction = 115;
        private const int JumpAction = 116;
        private const int CrouchAction = 125;

        /// <summary>
        /// Per-axis multiplier on the look delta, applied together with the global sensitivity
        /// factor.
        /// </summary>
        public Vector2 lookSensitivity = Vector2.one;

        [Inject] private InputService _inputService;

        [Inject] private InteractionBlocker _interactionBlocker;

        private Input accumulatedInput;
        /// <summary>
        /// Smooths look deltas over a 0.025 window and releases them per tick through
        /// ConsumeTickAligned.
        /// </summary>
        private Vector2Accumulator mouseDeltaAccumulator = new() { SmoothingWindow = 0.025f };

        public Vector2 AccumulatedMouseDelta => mouseDeltaAccumulator.AccumulatedValue;
        /// <summary>
        /// OnInput sets this and the next BeforeUpdate clears it. If several ticks run before that
        /// frame, they all submit the same accumulated input.
        /// </summary>
        private bool resetInput;

        void IBeforeUpdate.BeforeUpdate()
        {
            // The reset happens before the block check, so a blocked frame still clears input that
            // was already sent.
            if (resetInput)
            {
                resetInput = false;

                // Input that is accumulated between two network ticks is reset
                accumulatedInput = default;
            }

            // Update accumulated input if local controls are not blocked, resetting it will manifest in no movement for that update
            if (_interactionBlocker.AreFirstPersonControlsBlocked()) return;

            // Built fresh each frame and ORed into the accumulated buttons, so a press in any
            // frame between two ticks reaches the tick.
            var buttons = new NetworkButtons();

            // Update mouse delta accumulator which smooths look rotation and resynchronizes the accumulator with ticks 
            mouseDeltaAccumulator.Accumulate(
                new Vector2(-_inputService.GetAxis(LookXAction), _inputService.GetAxis(LookYAction)) * lookSensitivity *
                InputSensitivity.Instance.Determine());

            // Movement input can simply accumulate between ticks without resynchronizing
            var moveDirection = new Vector2(_inputService.GetAxis(MoveXAction), _inputService.GetAxis(MoveYAction));
            // Summed across frames: two frames of (1, 0) give (2, 0), which OnInput normalizes to
            // (1, 0).
            accumulatedInput.MoveDirection += moveDirection;

            buttons.Set(NetworkInputButtons.Jump, _inputService.GetButton(JumpAction));
            buttons.Set(NetworkInputButtons.Crouch, _inputService.GetButton(CrouchAction));

            accumulatedInput.NetworkButtons = new NetworkButtons(accumulatedInput.NetworkButtons.Bits | buttons.Bits);
        }

        /// <summary>
        /// Zero movement stays zero after Normalize; any other sum becomes unit length.
        /// </summary>
        void INetworkRunnerCallbacks.OnInput(NetworkRunner runner, NetworkInput networkInput)
        {
            // Every tick we want to send only maximum move direction
            accumulatedInput.MoveDirection.Normalize();

            // Look rotation delta is synchronized with ticks without loss of smoothing 
            accumulatedInput.LookRotationDelta = mouseDeltaAccumulator.ConsumeTickAligned(runner);

            networkInput.Set(accumulatedInput);

            // Input for this tick is set, it can be reset
            resetInput = true;
        }

        /// <summary>
        /// This and the remaining runner callbacks have empty bodies; only OnInput contributes
        /// input.
        /// </summary>
        public void OnObjectExitAOI(NetworkRunner runner, NetworkObject obj, PlayerRef player)
        {
        }

        public void OnObjectEnterAOI(NetworkRunner runner, NetworkObject obj, PlayerRef player)
        {
        }

        public void OnPlayerJoined(NetworkRunner runner, PlayerRef player)
        {
        }

        public void OnPlayerLeft(NetworkRunner runner, PlayerRef player)
        {
        }

        public void OnInputMissing(NetworkRunner runner, PlayerRef player, NetworkInput input)
        {
        }

        public void OnShutdown(NetworkRunner runner, ShutdownReason shutdownReason)
        {
        }

        public void OnConnectedToServer(NetworkRunner runner)
        {
        }

        public void OnDisconnectedFromServer(NetworkRunner runner, NetDisconnectReason reason)
        {
        }

        public void OnConnectRequest(NetworkRunner runner, NetworkRunnerCallbackArgs.ConnectRequest request,
            byte[] token)
        {
        }

        public void OnConnectFailed(NetworkRunner runner, NetAddress remoteAddress, NetConnectFailedReason reason)
        {
        }

        public void OnUserSimulationMessage(NetworkRunner runner, SimulationMessagePtr message)
        {
        }

        public void OnSessionListUpdated(NetworkRunner runner, List<SessionInfo> sessionList)
        {
        }

        public void OnCustomAuthenticationResponse(NetworkRunner runner, Dictionary<string, object> data)
        {
        }

        public void OnHostMigration(NetworkRunner runner, HostMigrationToken hostMigrationToken)
        {
        }

        public void OnReliableDataReceived(NetworkRunner runner, PlayerRef player, ReliableKey key,
            System.ArraySegment<byte> data)
        {
        }

        public void OnReliableDataProgress(NetworkRunner runner, PlayerRef player, ReliableKey key, float progress)
        {
        }

        public void OnSceneLoadDone(NetworkRunner runner)
        {
        }

        public void OnSceneLoadStart(NetworkRunner runner)
        {
        }
    }
}
