/*
 * Lets a controller move a highlight across GridNode children and interact with the selected node.
 * Nodes report readiness through NotifyNodeIsReady. Once every node is ready, or the input type
 * changes, all nodes are deselected and, if a controller is in use, the first node is selected.
 * OnUpdate reads input only when the local player holds the interaction target, no dialog or
 * common scene element blocks input, and the subclass's CanInteract allows it. Subclasses also
 * choose whether a cooldown separates inputs.
 */
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._tools;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLogging;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._ui._controller_navigation
{
    public abstract class BaseControllerNavigationGrid : MonoBehaviourInStore, IAdaptToDifferentInputTypes
    {
        [SerializeField] private Color defaultColor = Color.white;
        [SerializeField] private Color selectedColor = new Color(1f, 0.835f, 0.18f, 1f);
        [SerializeField] private GridNode selectedNode;
        /// <summary>
        /// The grid responds only while this target's PlayerRef is the local player.
        /// </summary>
        [SerializeField] protected MultiplayerInteractionTarget multiplayerInteractionTarget;
        [SerializeField] protected bool useButtonSelectOnHighlight;


        [Inject] protected FusionCore FusionCore;
        [Inject] private InputService _inputService;
        [Inject] private InteractionBlocker _interactionBlocker;


        private GridNode[] _allNodes;
        private bool _isInitialized;
        private ControllerNavigationGridInput _controllerNavigationGridInput;

        protected abstract bool CanInteract();


        /// <summary>
        /// Runs once. The node list includes inactive children and is filled before any node is
        /// checked for readiness.
        /// </summary>
        protected virtual void InitializeIfNecessary()
        {
            if (_isInitialized)
            {
                return;
            }

            _controllerNavigationGridInput = new ControllerNavigationGridInput(_inputService);

            _allNodes = GetComponentsInChildren<GridNode>(true);
            _isInitialized = true;
        }


        /// <summary>
        /// Ignored until every node reports ready, so selection starts only when the last node
        /// does.
        /// </summary>
        public void NotifyNodeIsReady()
        {
            InitializeIfNecessary();

            if (_allNodes.All(node => node.IsReady()))
            {
                InitializeSelection();
            }
        }

        private void InitializeSelection()
        {
            if (_allNodes == null)
            {
                return;
            }

            // Every node is cleared first, so with non-controller input no node stays highlighted.
            foreach (var node in _allNodes.ToList())
            {
                node.DeselectImmediate();
            }

            if (_allNodes.Length == 0 || !WeAreUsingAController())
            {
                return;
            }

            // The first node in GetComponentsInChildren order becomes the starting selection; this
            // pick uses SelectWithoutSound, while later moves use Select.
            selectedNode = _allNodes[0];
            selectedNode.SelectWithoutSound();
        }


        protected override void OnUpdate()
        {
            if (!_isInitialized || selectedNode == null || !WeAreUsingAController() ||
                _interactionBlocker.IsAnyCommonSceneElementVisible() || _interactionBlocker.IsAnyDialogVisible() ||
                !multiplayerInteractionTarget || !multiplayerInteractionTarget.Object ||
                multiplayerInteractionTarget.PlayerRef != FusionCore.LocalPlayerRef || !CanInteract())
            {
                return;
            }

            // The cooldown applies only if the subclass keeps WaitBetweenInputs true.
            if (WaitBetweenInputs() && !_controllerNavigationGridInput.CanProcessInput())
            {
                return;
            }

            // Interact is checked before movement, so a direction pressed in the same frame is
            // ignored.
            if (_controllerNavigationGridInput.IsInteractButtonPressed())
            {
                selectedNode.Interact();
                _controllerNavigationGridInput.UpdateLastInputTime();
                return;
            }

            // Null when no direction was pressed or the node has no neighbor that way. The
            // cooldown restarts only when a move or an interact is actually taken.
            GridNode newNode = _controllerNavigationGridInput.GetNextNode(selectedNode);
            if (newNode != null)
            {
                TrySelectNode(newNode);
                _controllerNavigationGridInput.UpdateLastInputTime();
            }
        }

        protected virtual bool WaitBetweenInputs()
        {
            return true;
        }

        private void TrySelectNode(GridNode newNode)
        {
            if (newNode != null && newNode != selectedNode)
            {
                selectedNode.DeselectImmediate();
                selectedNode = newNode;
                selectedNode.Select();
            }
        }

        public Color GetSelectedColor()
        {
            return selectedColor;
        }

        public Color GetDefaultColor()
        {
            return defaultColor;
        }

        public bool UseButtonSelectOnHighlight => useButtonSelectOnHighlight;

        public void OnInputTypeChanged(InputType inputType)
        {
            // Before initialization _allNodes is null, so early input-type changes are skipped.
            if (_allNodes != null && _allNodes.All(node => node.IsReady()))
            {
                InitializeSelection();
            }
        }

        protected bool WeAreUsingAController()
        {
            return _inputService.LastUsedInputType == InputType.Controller;
        }
    }
}
