/*
 * Makes a networked object something a player or a store worker can occupy and interact with. Look
 * methods toggle an outline, color it as allowed or occupied, and show or hide on-screen hints and
 * hold-to-interact for the object or its price label. Changes to the networked PlayerRef and
 * WorkerInStore run handlers that stop the activity for the previous occupant before starting it
 * for the new one, using cached previous values. The state authority releases PlayerRef once it no
 * longer names a real player, and interaction requests go out as an RPC through the local player.
 */
using System;
using _modules._simple_fusion._scripts._core;
using _scripts._by_scene._common._rich_presence;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._input;
using _scripts._by_scene._store._on_screen_controls;
using _scripts._by_scene._store._worker;
using Fusion;
using UnityEngine;
using Zenject;

namespace _modules._simple_fusion._scripts._player
{
    /// <summary>
    ///     Do not split this class into multiple ones
    ///     by using 'partial'. This is not useful, since
    ///     this class in present in the shared prefab
    /// </summary>
    public class MultiplayerInteractionTarget : NetworkBehaviourInStore
    {
        /// <summary>
        /// Optional: every use checks it, and SetOutline can replace it at runtime.
        /// </summary>
        [SerializeField] private Outline outline;
        [SerializeField] private Color allowedColor;
        [SerializeField] private Color occupiedColor;
        [SerializeField] private bool holdToInteract;

        /// <summary>
        /// A linked target whose occupation also makes this one show as occupied; the link is
        /// one-way.
        /// </summary>
        [SerializeField] private MultiplayerInteractionTarget alsoBlockedWhenThisIsOccupied;

        [Networked, OnChangedRender(nameof(OnPlayerRefChanged)), SerializeField]
        public PlayerRef PlayerRef { get; set; }

        [Networked, OnChangedRender(nameof(OnWorkerInStoreChanged)), SerializeField]
        public WorkerInStore WorkerInStore { get; set; }

        /// <summary>
        /// Last values seen by the change handlers, needed to stop the activity for the occupant
        /// that was replaced.
        /// </summary>
        private PlayerRef _previousPlayerRef;
        private WorkerInStore _previousWorkerInStore;

        [Inject] private FusionCore _fusionCore;
        [Inject] private PlayerManager _playerManager;
        [Inject] private OnScreenControls _onScreenControls;
        [Inject] private HoldToInteract _holdToInteract;

        private PlayerInteractionRaycast _playerInteractionRaycast;

        /// <summary>
        /// Runs both handlers once, so occupants already set at initialization start their
        /// activities.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            OnPlayerRefChanged();
            OnWorkerInStoreChanged();
        }

        protected override void OnUpdate()
        {
            // Only the state authority writes PlayerRef; clearing it here reaches other peers
            // through the change handler.
            if (!HasStateAuthority) return;

            if (!Object) return;

            if (PlayerRef != PlayerRef.None)
                if (!PlayerRef.IsRealPlayer)
                    PlayerRef = PlayerRef.None;
        }

        /// <summary>
        /// Clears the hint that matches the interaction mode; in hold mode it also unregisters
        /// RequestInteraction from the hold handler.
        /// </summary>
        public void NotLookingAtThisAnymore()
        {
            if (outline) outline.enabled = false;

            if (holdToInteract)
            {
                _onScreenControls.HideIfWasInteractionBefore(false, true);
                _holdToInteract.Disable(RequestInteraction);
            }
            else
            {
                _onScreenControls.HideIfWasInteractionBefore(true, false);
            }
        }

        public void NotLookingAtPriceLabelAnymore()
        {
            if (outline) outline.enabled = false;

            _onScreenControls.HideIfWasInteractionBefore(false, false, true);
        }

        /// <summary>
        /// The start and keep variants do the same work; both recolor on every call, so occupation
        /// changes show while the player is aiming.
        /// </summary>
        public void StartLookingAtThis()
        {
            if (outline) outline.enabled = true;

            UpdateColor();
        }

        public void StartLookingAtPriceLabel()
        {
            if (outline) outline.enabled = true;

            UpdateColorOfPriceLabel();
        }

        public void KeepLookingAtThis()
        {
            if (outline) outline.enabled = true;

            UpdateColor();
        }

        public void KeepLookingAtPriceLabel()
        {
            if (outline) outline.enabled = true;

            UpdateColorOfPriceLabel();
        }

        private void UpdateColor()
        {
            if (!IsInitialized()) return;

            if (holdToInteract)
                UpdateOutlineColorAndVisibility(() => { _onScreenControls.ShowForInteraction(false, true); });
            else
                UpdateOutlineColorAndVisibility(() => { _onScreenControls.ShowForInteraction(true); });
        }

        private void UpdateColorOfPriceLabel()
        {
            if (!IsInitialized()) return;

            UpdateOutlineColorAndVisibility(() => { _onScreenControls.ShowForInteraction(false, false, true); });
        }

        /// <summary>
        /// A target counts as occupied when a worker holds it or another real player does; the
        /// local player's own occupation keeps the allowed color. Example: with local player 2,
        /// PlayerRef 3 gives occupied and PlayerRef 2 gives allowed. Without a network Object, this
        /// target alone does not count as occupied.
        /// </summary>
        private void UpdateOutlineColorAndVisibility(Action showMethod)
        {
            if (!IsInitialized()) return;

            var occupied = Object && (WorkerInStore || PlayerRef.IsRealPlayer && PlayerRef != _fusionCore.LocalPlayerRef);

            if (alsoBlockedWhenThisIsOccupied && alsoBlockedWhenThisIsOccupied.Object)
                occupied |= alsoBlockedWhenThisIsOccupied.WorkerInStore || alsoBlockedWhenThisIsOccupied.PlayerRef.IsRealPlayer && alsoBlockedWhenThisIsOccupied.PlayerRef != _fusionCore.LocalPlayerRef;

            if (outline) outline.OutlineColor = occupied ? occupiedColor : allowedColor;

            // When occupied, the matching hint is hidden, and in press mode the hold callback is
            // also unregistered.
            if (occupied)
            {
                if (holdToInteract)
                {
                    _onScreenControls.HideIfWasInteractionBefore(false, true);
                }
                else
                {
                    _holdToInteract.Disable(RequestInteraction);
                    _onScreenControls.HideIfWasInteractionBefore(true, false);
                }
            }
            else
            {
                // When free, hold mode registers RequestInteraction with the hold handler before
                // the caller's hint method runs.
                if (holdToInteract) _holdToInteract.Enable(RequestInteraction, 1f);

                showMethod();
            }
        }

        /// <summary>
        /// Unlike the outline check, IsOccupied also counts the local player's own occupation and a
        /// missing Object, so such requests are dropped here.
        /// </summary>
        public void RequestInteraction()
        {
            if (IsOccupied()) return;

            _playerManager.GetLocalPlayer().GetComponent<PlayerInteractionRPC>().RPC_RequestInteraction(this);
        }

        /// <summary>
        /// The old occupant is stopped before the new one starts. Steam rich presence is updated
        /// only when that occupant is the local player.
        /// </summary>
        private void OnPlayerRefChanged()
        {
            if (!IsInitialized()) return;

            if (_previousPlayerRef.IsRealPlayer)
            {
                if (_fusionCore.LocalPlayerRef == _previousPlayerRef) RichPresenceOnSteam.EndActivity(GetComponent<IMultiplayerActivity>());

                GetComponent<IMultiplayerActivity>().StopForPlayer(_previousPlayerRef);
            }

            if (PlayerRef.IsRealPlayer)
            {
                if (_fusionCore.LocalPlayerRef == PlayerRef) RichPresenceOnSteam.StartActivity(GetComponent<IMultiplayerActivity>());

                GetComponent<IMultiplayerActivity>().StartForPlayer(PlayerRef);
            }

            _previousPlayerRef = PlayerRef;
        }

        private void OnWorkerInStoreChanged()
        {
            if (!IsInitialized()) return;

            // The previous worker is stopped before the new one starts, so the activity never
            // runs for two workers.
            if (_previousWorkerInStore)
                GetComponent<IWorkerActivity>().StopForWorker(_previousWorkerInStore);

            if (WorkerInStore)
                GetComponent<IWorkerActivity>().StartForWorker(WorkerInStore);

            _previousWorkerInStore = WorkerInStore;
        }

        /// <summary>
        /// True only when spawned and the occupant is the local player.
        /// </summary>
        public bool OccupiedBySelf()
        {
            if (Object)
                if (PlayerRef.IsRealPlayer)
                    return PlayerRef == _fusionCore.LocalPlayerRef;

            return false;
        }

        /// <summary>
        /// Clears the player's back-reference before releasing the target; ignored without state
        /// authority.
        /// </summary>
        public void EndForPlayer()
        {
            if (!HasStateAuthority) return;

            if (PlayerRef.IsRealPlayer) _playerManager.Get(PlayerRef).MultiplayerInteractionTarget = null;


            PlayerRef = PlayerRef.None;
        }

        public void SetOutline(Outline o)
        {
            outline = o;
        }

        public bool MustHoldToInteract()
        {
            return holdToInteract;
        }

        public bool IsOccupied()
        {
            return !Object || WorkerInStore || PlayerRef.IsRealPlayer;
        }
    }
}
