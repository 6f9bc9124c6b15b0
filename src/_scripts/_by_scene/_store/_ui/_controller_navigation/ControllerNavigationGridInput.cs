/*
 * Wraps InputService for grid navigation. It tests the interact button, maps the first pressed
 * direction to the matching GridNode neighbor, and keeps the time of the last accepted input for
 * an optional cooldown. Callers record that time through UpdateLastInputTime.
 */
using Produktivkeller.SimpleInput;
using UnityEngine;

namespace _scripts._by_scene._store._ui._controller_navigation
{
    public class ControllerNavigationGridInput
    {
        private const float INPUT_COOLDOWN_TIME = 0.20f;
        /// <summary>
        /// Button ids passed to InputService.GetButtonDown.
        /// </summary>
        private const int InteractButton = 164;
        private const int MoveUpButton = 63;
        private const int MoveDownButton = 64;
        private const int MoveLeftButton = 62;
        private const int MoveRightButton = 65;
        private InputService _inputService;
        private float _lastInputTime;

        public ControllerNavigationGridInput(InputService inputService)
        {
            _inputService = inputService;
            _lastInputTime = 0f;
        }

        /// <summary>
        /// With the 0.2 s cooldown and a last input at 10.0 s, 10.15 s returns false and 10.2 s
        /// returns true. The starting value of 0 lets input through once 0.2 s of game time has
        /// passed.
        /// </summary>
        public bool CanProcessInput()
        {
            return Time.time - _lastInputTime >= INPUT_COOLDOWN_TIME;
        }

        public void UpdateLastInputTime()
        {
            _lastInputTime = Time.time;
        }

        public bool IsInteractButtonPressed()
        {
            return _inputService.GetButtonDown(InteractButton);
        }

        /// <summary>
        /// Directions are tested Up, Down, Left, Right, so if two are pressed in one frame the
        /// earlier one in that order wins.
        /// </summary>
        public GridNode GetNextNode(GridNode currentNode)
        {
            if (_inputService.GetButtonDown(MoveUpButton))
            {
                return currentNode.GetNeighborUp();
            }

            if (_inputService.GetButtonDown(MoveDownButton))
            {
                return currentNode.GetNeighborDown();
            }

            if (_inputService.GetButtonDown(MoveLeftButton))
            {
                return currentNode.GetNeighborLeft();
            }

            if (_inputService.GetButtonDown(MoveRightButton))
            {
                return currentNode.GetNeighborRight();
            }

            return null;
        }
    }
}
