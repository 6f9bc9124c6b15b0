/*
 * Does the screen-space math for a pointer on a canvas. GetPositionOutOfView moves an off-screen
 * point onto a rectangle inset by boundaryOffset from the canvas edges. It moves the point along
 * the line from the canvas center, so the pointer sits on the border in the target's direction.
 * The other public methods sort a screen point into in sight, in front but off screen, or behind.
 * They also give the Z rotation that turns an indicator toward a point. Sizes come from the canvas
 * rect, and results are scaled by the canvas localScale.
 */
using Produktivkeller.SimpleUiKit.Core.Camera;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._quest._pointers._pointer
{
    public class PointerPosition
    {
        private readonly RectTransform _parentCanvas;
        private readonly float _boundaryOffset;
        private Vector3 _lastPositionOutOfView;

        public PointerPosition(RectTransform parentCanvas, float boundaryOffset)
        {
            _parentCanvas = parentCanvas;
            _boundaryOffset = boundaryOffset;
        }

        public Vector3 GetPositionOutOfView(Vector3 screenPosition)
        {
            Vector3 position2D = ProjectTo2D(screenPosition);
            Vector3 canvasCenter = GetCanvasCenterInWorldCoordinates();
            Vector3 relativePosition = CalculatePositionRelativeToCanvasCenter(position2D, canvasCenter);

            // These values are ratios, not distances: each is the factor that scales the relative
            // vector onto that edge, and the smaller one shows which edge the line reaches first.
            // Example with a 1920x1080 canvas, offset 60 and scale 1: the limits are 900 and 480.
            // A relative point (1800, 300) gives ratios 0.5 and 1.6, so the side edge wins. Then x
            // becomes 900 and y becomes tan(9.46°)·900 = 150, the same slope as 300/1800.
            float distanceToHorizontalEdge = CalculateDistanceToHorizontalEdge(_parentCanvas.rect.width, relativePosition.x);
            float distanceToVerticalEdge = CalculateDistanceToVerticalEdge(_parentCanvas.rect.height, relativePosition.y);

            // Taking the nearer edge also keeps the angle in each branch below atan of the limit
            // ratio, well away from 90°, where the tangent would grow without bound.
            if (distanceToHorizontalEdge < distanceToVerticalEdge)
            {
                float angle = DetermineAngleFromHorizontalAxis(relativePosition);
                relativePosition.x = CalculateXAtCanvasBoundary(_parentCanvas.rect.width, relativePosition.x);
                relativePosition.y = ProjectYBasedOnAngleAndX(angle, relativePosition.x);
            }
            else
            {
                // A signed angle from up around +Z is negative for points to the right, for
                // example -45° for (1, 1). That is why ProjectXBasedOnAngleAndY negates the
                // tangent: x = -tan(-45°)·y = y.
                float angle = DetermineAngleFromVerticalAxis(relativePosition);
                relativePosition.y = CalculateYAtCanvasBoundary(_parentCanvas.rect.height, relativePosition.y);
                relativePosition.x = ProjectXBasedOnAngleAndY(angle, relativePosition.y);
            }

            return ConvertToWorldCoordinates(relativePosition, canvasCenter);
        }

        private Vector3 ProjectTo2D(Vector3 position)
        {
            return new Vector3(position.x, position.y, 0);
        }

        private Vector3 GetCanvasCenterInWorldCoordinates()
        {
            RectTransform canvasRect = _parentCanvas.GetComponent<RectTransform>();
            return canvasRect.TransformPoint(canvasRect.rect.center);
        }

        private Vector3 CalculatePositionRelativeToCanvasCenter(Vector3 position, Vector3 centerPoint)
        {
            return position - centerPoint;
        }
        
        private float CalculateDistanceToHorizontalEdge(float canvasWidth, float xCoordinate)
        {
            float boundaryLimit = CalculateCanvasBoundaryLimit(canvasWidth);
            return boundaryLimit / Mathf.Abs(xCoordinate);
        }

        private float CalculateDistanceToVerticalEdge(float canvasHeight, float yCoordinate)
        {
            float boundaryLimit = CalculateCanvasBoundaryLimit(canvasHeight);
            return boundaryLimit / Mathf.Abs(yCoordinate);
        }

        private float CalculateCanvasBoundaryLimit(float canvasDimension)
        {
            return canvasDimension / 2 - _boundaryOffset;
        }

        private float DetermineAngleFromHorizontalAxis(Vector3 targetVector)
        {
            return Vector3.SignedAngle(Vector3.right, targetVector, Vector3.forward);
        }

        private float DetermineAngleFromVerticalAxis(Vector3 targetVector)
        {
            return Vector3.SignedAngle(Vector3.up, targetVector, Vector3.forward);
        }

        private float CalculateXAtCanvasBoundary(float canvasWidth, float xCoordinate)
        {
            float boundaryLimit = CalculateCanvasBoundaryLimit(canvasWidth);
            // Only the boundary is multiplied by the canvas scale. The tangent projection that
            // follows inherits that scale.
            return Mathf.Sign(xCoordinate) * boundaryLimit * _parentCanvas.localScale.x;
        }

        private float CalculateYAtCanvasBoundary(float canvasHeight, float yCoordinate)
        {
            float boundaryLimit = CalculateCanvasBoundaryLimit(canvasHeight);
            return Mathf.Sign(yCoordinate) * boundaryLimit * _parentCanvas.localScale.y;
        }

        private float ProjectYBasedOnAngleAndX(float angleInDegrees, float boundaryXCoordinate)
        {
            return Mathf.Tan(Mathf.Deg2Rad * angleInDegrees) * boundaryXCoordinate;
        }

        private float ProjectXBasedOnAngleAndY(float angleInDegrees, float boundaryYCoordinate)
        {
            return -Mathf.Tan(Mathf.Deg2Rad * angleInDegrees) * boundaryYCoordinate;
        }

        private Vector3 ConvertToWorldCoordinates(Vector3 position, Vector3 centerPoint)
        {
            return position + centerPoint;
        }

        public Vector3 CalculateRotationForOutOfSightIndicator(Vector3 screenPoint)
        {
            var canvasRect =_parentCanvas.rect;
            // The center is half the rect size, scaled by localScale.x on both axes.
            Vector3 canvasCenter = new Vector3(canvasRect.width, canvasRect.height, 0) /  2 * _parentCanvas.localScale.x;
            float rotation = Vector3.SignedAngle(Vector3.up, screenPoint - canvasCenter, Vector3.forward);
            
            return new Vector3(0, 0, rotation);
        }
        
        public bool TargetIsInFrontOfCameraAndInSight(Vector3 screenPoint)
        {
            // Uses non-short-circuit &, so every comparison runs. The height bound is also scaled
            // by localScale.x. A negative z from WorldToScreenPoint means the point is behind the
            // camera.
            return  
                    screenPoint.z >= 0 &
                    screenPoint.x <= _parentCanvas.rect.width * _parentCanvas.localScale.x &
                    screenPoint.y <= _parentCanvas.rect.height * _parentCanvas.localScale.x &
                    screenPoint.x >= 0 &
                    screenPoint.y >= 0;
        }

        public bool TargetIsInFrontOfCameraButOutOfSight(Vector3 screenPoint)
        {
            // Checks only z, so the result means "off screen" only after
            // TargetIsInFrontOfCameraAndInSight has returned false, as in GetCameraState.
            return screenPoint.z >= 0;
        }
    }
}
