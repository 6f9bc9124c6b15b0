/*
 * Turns look input into a clamped rotation for the seated register camera, and keeps the camera's
 * field of view in step with the FOV setting. The register activity calls BeingUsedByPlayer when
 * seating a player, which resets the angles to the start pose, and StopBeingUsedByPlayer on exit.
 * Apply supplies the SittingVirtualCamera whose limits and start angles are used; until then, no
 * rotation is applied. Input is ignored while the card reader camera is enabled or first-person
 * controls are blocked.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._tools;
using _scripts._custom_settings._cash_register_camera_speed;
using _scripts._custom_settings._cash_register_fov;
using Cinemachine;
using Produktivkeller.SimpleInput;
using JaldaLor.ShopSimulatorModding.Cash_Register;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._cash_register
{
    public class RegisterCameraControl : NetworkBehaviourInStore
    {
        /// <summary>
        /// The x and y values are fed into Quaternion.Euler as its x and y angles, with roll kept
        /// at zero.
        /// </summary>
        public Vector2 eulerAngles;
        [SerializeField] private CinemachineVirtualCamera cardReaderVirtualCamera;

        [Inject] private InputService _inputService;
        [Inject] private InteractionBlocker _interactionBlocker;
        [Inject] private CashRegisterCameraSpeed _cashRegisterCameraSpeed;
        [Inject] private CashRegisterFov _cashRegisterFov;

        private CinemachineVirtualCamera _cinemachineVirtualCamera;

        private Player _player;
        private Vector2 _baseLookRotation;
        private SittingVirtualCamera _sittingVirtualCamera;

        protected override void OnInitializeInStore()
        {
            _cinemachineVirtualCamera = GetComponent<CinemachineVirtualCamera>();
            // Applied once at start, then again on every FOV setting change.
            OnCashRegisterFovChanged(_cashRegisterFov.GetFov());
            _cashRegisterFov.onCashRegisterFovChanged.AddListener(OnCashRegisterFovChanged);
        }

        private void OnCashRegisterFovChanged(float fov)
        {
            _cinemachineVirtualCamera.m_Lens.FieldOfView = fov;
        }

        public void BeingUsedByPlayer(Player player)
        {
            _player = player;
            eulerAngles = GetEulerAnglesAtActivityStart();
        }

        public void StopBeingUsedByPlayer()
        {
            _player = null;
        }

        protected override void OnUpdate()
        {
            if (!_cinemachineVirtualCamera.enabled)
            {
                return;
            }

            if (_interactionBlocker.AreFirstPersonControlsBlocked())
            {
                return;
            }

            if (cardReaderVirtualCamera.enabled)
            {
                return;
            }
            
            // Only the peer with input authority over the seated player turns the camera.
            if (!_player || !_player.Object.HasInputAuthority)
            {
                return;
            }

            if (!_sittingVirtualCamera)
            {
                return;
            }

            Vector2 input;
            // On a joystick, the dedicated joystick axes are added to the first-person axes. In
            // both branches the x component is negated and then added to the x Euler angle.
            if (_inputService.LastUsedInputType == InputType.Joystick)
            {
                input = new Vector2(
                    -_inputService.GetAxis(RewiredConsts.Action.A_Joystick_CameraX_Minus) - _inputService.GetAxis(RewiredConsts.Action.A_FirstPerson_CameraHorizontal),
                    _inputService.GetAxis(RewiredConsts.Action.A_Joystick_CameraY_Plus) + _inputService.GetAxis(RewiredConsts.Action.A_FirstPerson_CameraVertical));
            }
            else
            {
                input = new Vector2(
                    -_inputService.GetAxis(RewiredConsts.Action.A_FirstPerson_CameraHorizontal),
                    _inputService.GetAxis(RewiredConsts.Action.A_FirstPerson_CameraVertical));
            }
            
            // Example: speed setting 1, sensitivity 1, 60 fps (deltaTime 1/60) gives a factor of
            // 0.75 × 0.15 = 0.1125 degrees per unit of axis per frame. At 30 fps the per-frame
            // step doubles, so the rate per second stays the same.
            input *= 0.75f;

            input *= _cashRegisterCameraSpeed.GetCurrentSpeed();
            input *= .15f * InputSensitivity.Instance.Determine() * Time.deltaTime * 60f;

            var newRotationX = eulerAngles.x + input.x;
            var newRotationY = eulerAngles.y + input.y;

            var limitsX = _sittingVirtualCamera.GetEulerAngleLimitsX();
            var limitsY = _sittingVirtualCamera.GetEulerAngleLimitsY();

            // Each angle is clamped separately, and each limit vector holds the minimum in x and
            // the maximum in y.
            var clampedRotationX = Mathf.Clamp(newRotationX, limitsX.x, limitsX.y);
            var clampedRotationY = Mathf.Clamp(newRotationY, limitsY.x, limitsY.y);
            
            eulerAngles.x = clampedRotationX;
            eulerAngles.y = clampedRotationY;
            transform.localRotation = Quaternion.Euler(eulerAngles.x, eulerAngles.y, 0);
        }

        public void Apply(SittingVirtualCamera sittingVirtualCamera)
        {
            _sittingVirtualCamera = sittingVirtualCamera;
        }

        public Vector2 GetEulerAnglesAtActivityStart()
        {
            if (!_sittingVirtualCamera)
            {
                // A fixed pose is used until Apply has supplied a sitting camera.
                return new Vector2(20, 180);
            }
            
            return _sittingVirtualCamera.GetEulerAnglesAtActivityStart();
        }
    }
}
