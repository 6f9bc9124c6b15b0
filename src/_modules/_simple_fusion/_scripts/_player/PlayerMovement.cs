/*
 * Drives a networked character controller each simulation tick from player input. It handles look
 * rotation, ground-relative movement with sprint, jumping on a button press and asymmetric
 * gravity, and eases velocity toward its target instead of setting it. Velocity and previous
 * buttons are networked, so resimulated ticks reproduce the same result. On the input-authority
 * client, Render adds mouse movement to the look rotation between ticks.
 */
using System;
using _modules._simple_fusion._scripts._dependency_injection;
using _modules._simple_fusion._scripts._input;
using Cinemachine;
using Fusion;
using Fusion.Addons.SimpleKCC;
using Produktivkeller.SimpleCodePatterns.Singleton;
using UnityEngine;
using Input = _modules._simple_fusion._scripts._input.Input;

namespace _modules._simple_fusion._scripts._player
{
    public class PlayerMovement : NetworkBehaviour
    {
        public float MoveSpeed            = 10f;
        public float JumpImpulse          = 10f;
        public float UpGravity            = -25f;
        public float DownGravity          = -40f;
        public float GroundAcceleration   = 55f;
        public float GroundDeceleration   = 25f;
        public float AirAcceleration      = 25f;
        public float AirDeceleration      = 1.3f;
        [SerializeField] private CinemachineVirtualCamera cinemachineVirtualCamera;
        
        [Networked]
        private Vector3 _moveVelocity { get; set; }

        [Networked]
        private NetworkButtons PreviousButtons { get; set; }

        private SimpleKCC _simpleKcc;
        private InputManager inputManager;
        private Vector2 baseLookRotation;
        
        private bool _teleport;

        public override void Spawned()
        {
            _simpleKcc = GetComponent<SimpleKCC>();

            // reduce latency of look rotation
            if (HasInputAuthority)
            {
                inputManager = Runner.GetComponent<InputManager>();
                _simpleKcc.Settings.ForcePredictedLookRotation = true;
            }
            
            FusionInjector.Instance.Inject(gameObject);
        }

        public override void FixedUpdateNetwork()
        {
            // A pending teleport consumes a whole tick: position is reset to the origin and input
            // is ignored until the next tick.
            if (_teleport)
            {
                _simpleKcc.SetPosition(Vector3.zero);
                _teleport = false;
                return;
            }
            
            // With no input for this tick nothing is simulated, and PreviousButtons stays
            // unchanged.
            if (!GetInput(out Input input)) 
                return;

            if (!enabled)
                return;
            
            _simpleKcc.AddLookRotation(input.LookRotationDelta);
            UpdateCamTarget();

            // Calculate correct movement direction depending on camera yaw/look direction.
            Vector3 worldMoveDir = _simpleKcc.TransformRotation * new Vector3(input.MoveDirection.x, 0f, input.MoveDirection.y);
            
            float jumpImpulse = 0f;

            // Comparing against the networked PreviousButtons fires the jump only on the tick the
            // button goes down, and only while grounded.
            if (input.NetworkButtons.WasPressed(PreviousButtons, PlayerButtons.JUMP) && _simpleKcc.IsGrounded)
            {
                jumpImpulse = JumpImpulse;
            }

            float maxSpeedMultiplier = 1;
            
            if (input.NetworkButtons.IsSet(PlayerButtons.SPRINT))
            {
                maxSpeedMultiplier = 2;
            }

            // Rising uses UpGravity (-25) and falling uses the stronger DownGravity (-40), so the
            // descent is quicker.
            _simpleKcc.SetGravity(_simpleKcc.RealVelocity.y >= 0f ? UpGravity : DownGravity);
            Vector3 desiredMoveVelocity = worldMoveDir * MoveSpeed;
            
            if(_simpleKcc.ProjectOnGround(desiredMoveVelocity, out Vector3 newVel))
            {
                // Sprint applies only when ground projection succeeds, and renormalising keeps the
                // speed at MoveSpeed on slopes. Otherwise the unscaled input velocity is kept.
                desiredMoveVelocity = Vector3.Normalize(newVel) * MoveSpeed * maxSpeedMultiplier;
            }

            float acceleration;

            if (desiredMoveVelocity == Vector3.zero)
            {
                acceleration = _simpleKcc.IsGrounded ? GroundDeceleration : AirDeceleration; // no movement input, stop or slow down character
            }
            else
            {
                acceleration = _simpleKcc.IsGrounded ? GroundAcceleration : AirAcceleration;
            }

            // The lerp factor is acceleration times DeltaTime. At a 1/60 s tick,
            // GroundAcceleration 55 closes about 92% of the gap per tick, while AirDeceleration
            // 1.3 closes only about 2%.
            _moveVelocity = Vector3.Lerp(_moveVelocity, desiredMoveVelocity, acceleration * Runner.DeltaTime);

            _simpleKcc.Move(_moveVelocity, jumpImpulse);

            PreviousButtons = input.NetworkButtons;
            
            baseLookRotation = _simpleKcc.GetLookRotation();
        }

        public override void Render()
        {
            if (Object == null || !HasInputAuthority) 
                return;

            if (_simpleKcc.Settings.ForcePredictedLookRotation)
            {
                // Adds the input manager's accumulated mouse delta to the last simulated look
                // rotation so the view turns between ticks.
                var predictedLookRotation = baseLookRotation + inputManager.AccumulatedMouseDelta;
                _simpleKcc.SetLookRotation(predictedLookRotation);
            }

            UpdateCamTarget();
        }

        private void UpdateCamTarget()
        {
            // Only the pitch (look rotation x) is applied to the camera's local rotation.
            cinemachineVirtualCamera.transform.localRotation = Quaternion.Euler(_simpleKcc.GetLookRotation().x, 0, 0);
        }

        public void Teleport()
        {
            // Handled at the start of the next FixedUpdateNetwork on this instance; the flag
            // itself is not networked.
            _teleport = true;
        }
    }
}
