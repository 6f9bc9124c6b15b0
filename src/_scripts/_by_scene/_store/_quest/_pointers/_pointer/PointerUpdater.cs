/*
 * Moves one pointer across its canvas every frame to follow a world target. Each LateUpdate
 * projects the target through the UI camera and sorts it into in sight, in front but off screen,
 * or behind the camera. In sight, the in-sight visualization goes at the projected point.
 * Otherwise the out-of-sight one is clamped to the canvas border and rotated toward the target.
 * Behind-camera positions are projected through the PointerCamera under the local player. A direct
 * switch between the two off-screen states waits until the indicator's movement matches the turn.
 */
using _modules._simple_fusion._scripts._player;
using Produktivkeller.SimpleUiKit.Core.Camera;
using Produktivkeller.SimpleUiKit.Core.Visibility;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._quest._pointers._pointer
{
    public class PointerUpdater : MonoBehaviour
    {        
        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private float outOfSightOffset;
        
        [Inject] private SimpleUiKitCamera _simpleUiKitCamera;
        [Inject] private PlayerManager _playerManager;
        
        private Transform _target;
        private Camera _camera;
        private Camera _behindCamera;
        private RectTransform _parentCanvas;
        
        private PointerPosition pointerPosition;
        
        private CameraState _currentState = CameraState.None;
        private Vector3 _lastPosition;
        
        private PointerVisualization inSightPointer;
        private PointerVisualization outOfSightPointer;

        /// <summary>
        /// Runs once, on the first target. It expects the local player to have a PointerCamera
        /// child and this object to sit under a Canvas; otherwise the chained lookups fail.
        /// </summary>
        private void InitializeIfNecessary()
        {
            if (_camera != null) return;
            
            _camera = _simpleUiKitCamera.GetComponent<Camera>();
            
            _behindCamera = _playerManager.GetLocalPlayer().GetComponentInChildren<PointerCamera>().GetComponent<Camera>();
            _parentCanvas = GetComponentInParent<Canvas>().GetComponent<RectTransform>();

            pointerPosition = new PointerPosition(_parentCanvas, outOfSightOffset);
        }

        private void LateUpdate()
        {
            // Nothing moves while there is no target, which is true before the first
            // SetPointerTarget and after Hide.
            if (_target == null) return;
            
            UpdateVisibility();
        }

        public void SetPointerTarget(Transform target)
        {
            _target = target;
            
            InitializeIfNecessary();
        }

        private void UpdateVisibility()
        {
            Vector3 screenPoint = _camera.WorldToScreenPoint(_target.position);
            
            CameraState newState = GetCameraState(screenPoint);

            // A change from the initial None state, or into or out of the in-sight state, is
            // always accepted. Only a switch between the two off-screen states is checked.
            if (_currentState != newState)
            {
                // if both states are out of sight, validate the u-turn of the target
                if (_currentState == CameraState.BehindCamera &&
                    newState == CameraState.InFrontButOutOfSight ||
                    _currentState == CameraState.InFrontButOutOfSight &&
                    newState == CameraState.BehindCamera)
                {
                    Vector3 newPosition;
                    if (newState == CameraState.InFrontButOutOfSight)
                    {
                        newPosition = pointerPosition.GetPositionOutOfView(screenPoint);
                    }
                    else
                    {
                        // Candidate position for the behind state, worked out the same way as the
                        // BehindCamera branch of the switch below.
                        newPosition = pointerPosition.GetPositionOutOfView(_behindCamera.WorldToScreenPoint(_target.position));
                    }

                    // if the target seems like going back in the intended turning direction, use the new indicator
                    if (ShouldTransitionY(_lastPosition, newPosition, newState) &&
                        ShouldTransitionX(_lastPosition, newPosition, newState))
                    {
                        _currentState = newState;
                    }
                    else
                    {
                        // A rejected switch ends the frame without moving the pointer or updating
                        // _lastPosition, so the next frame repeats the check against the same old
                        // position.
                        return;
                    }
                }
                else
                {
                    _currentState = newState;
                }
            }
            
            // Saved before moving, so the next frame compares its candidate with where the pointer
            // was shown in this frame.
            _lastPosition = rectTransform.position;

            switch (_currentState)
            {
                case CameraState.InFrontAndInSight:
                    rectTransform.position = screenPoint;
                    ShowInSightPointer();
                    break;

                case CameraState.InFrontButOutOfSight:
                    Vector3 newOutOfSightPosition = pointerPosition.GetPositionOutOfView(screenPoint);
                    rectTransform.position = newOutOfSightPosition;
                    ShowOutOfSightPointer(newOutOfSightPosition);
                    break;

                case CameraState.BehindCamera:
                    Vector3 screenPointBehindCamera = _behindCamera.WorldToScreenPoint(_target.position);
                    screenPointBehindCamera = pointerPosition.GetPositionOutOfView(screenPointBehindCamera);
                    rectTransform.position = screenPointBehindCamera;
                    ShowOutOfSightPointer(screenPointBehindCamera);
                    break;
            }
        }

        private bool ShouldTransitionY(Vector3 lastPosition, Vector3 newPosition, CameraState newState)
        {
            // Going behind needs the candidate to be no higher than the last shown position. Going
            // to in front needs it strictly higher.
            bool transitionToBehindCameraY = newState == CameraState.BehindCamera && newPosition.y <= lastPosition.y;
            bool transitionToInFrontOutOfSightY = newState == CameraState.InFrontButOutOfSight && newPosition.y > lastPosition.y;

            return transitionToBehindCameraY || transitionToInFrontOutOfSightY;
        }

        private bool ShouldTransitionX(Vector3 lastPosition, Vector3 newPosition, CameraState newState)
        {
            float canvasWidth = _parentCanvas.rect.width;
            // leftSideWhenRight is true when the new x lies between half and one and a half canvas
            // widths; with width 1920, x = 1500 gives 420 <= 960. rightSideWhenLeft is true in
            // every other case.
            bool leftSideWhenRight = Mathf.Abs(canvasWidth - newPosition.x) <= canvasWidth / 2;
            bool rightSideWhenLeft = Mathf.Abs(canvasWidth - newPosition.x) > canvasWidth / 2;

            bool transitionToBehindCameraX = newState == CameraState.BehindCamera && newPosition.x > lastPosition.x;
            bool transitionToInFrontOutOfSightX = newState == CameraState.InFrontButOutOfSight && newPosition.x <= lastPosition.x;
            
            // A switch to behind needs x to grow while landing outside that band. A switch to in
            // front needs x to shrink or stay the same while landing inside it. ShouldTransitionY
            // must agree as well.
            return (transitionToBehindCameraX && rightSideWhenLeft) || (transitionToInFrontOutOfSightX && leftSideWhenRight);
        }

        private CameraState GetCameraState(Vector3 screenPoint)
        {
            if (pointerPosition.TargetIsInFrontOfCameraAndInSight(screenPoint))
            {
                return CameraState.InFrontAndInSight;
            }

            return pointerPosition.TargetIsInFrontOfCameraButOutOfSight(screenPoint) ? CameraState.InFrontButOutOfSight : CameraState.BehindCamera;
        }

        private void ShowInSightPointer()
        {
            inSightPointer.Show();
            outOfSightPointer.Hide();
        }

        private void ShowOutOfSightPointer(Vector3 screenPoint)
        {
            inSightPointer.Hide();
            outOfSightPointer.Show();
            // The rotation is worked out from the clamped canvas position, turning the indicator
            // from the canvas center toward that position.
            outOfSightPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(pointerPosition.CalculateRotationForOutOfSightIndicator(screenPoint));
        }

        public void Hide()
        {
            inSightPointer.HideImmediate();
            outOfSightPointer.HideImmediate();
            // Clearing the target stops LateUpdate. The camera state and cached cameras are kept,
            // so the next target starts from the last state.
            _target = null;
        }

        public void SetOutOfSightPointer(PointerVisualization pointerVisualization)
        {
            outOfSightPointer = pointerVisualization;
        }

        public void SetInSightPointer(PointerVisualization pointerVisualization)
        {
            inSightPointer = pointerVisualization;
        }
    }
}
