/*
 * Computer grid that takes its interaction target from its parents and navigates only while no
 * computer application is open.
 */
using _scripts._by_scene._store._computer;
using _modules._simple_fusion._scripts._player;
using UnityEngine;

namespace _scripts._by_scene._store._ui._controller_navigation
{
    public class ControllerNavigationGrid : BaseControllerNavigationGrid
    {
        [SerializeField] private Computer computer;

        /// <summary>
        /// The parent lookup runs on every call, after the base's one-time setup, and replaces any
        /// target set in the Inspector. Without a parent target, OnUpdate stops early.
        /// </summary>
        protected override void InitializeIfNecessary()
        {
            base.InitializeIfNecessary();

            multiplayerInteractionTarget = GetComponentInParent<MultiplayerInteractionTarget>();
        }

        protected override bool CanInteract()
        {
            return computer.ComputerApplicationId == ComputerApplicationId.None;
        }

        /// <summary>
        /// No cooldown between inputs, so each button press acts at once.
        /// </summary>
        protected override bool WaitBetweenInputs()
        {
            return false;
        }
    }
}
