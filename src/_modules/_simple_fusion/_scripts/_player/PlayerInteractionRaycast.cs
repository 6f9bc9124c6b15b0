/*
 * Drives first-person interaction for the player who has input authority. Each frame a ray from
 * the screen centre finds the nearest tap target and hold target. These are told when looking
 * starts, continues or stops. A quick press and release of the interact button then asks the
 * current tap target for an interaction. While the looked-at activity is a PriceArticleActivity on
 * an emptied shelf compartment, the look-at-computer button removes that compartment's price label
 * instead. Two targets, the price activity and the press time are kept in fields and shared
 * between tracking and input handling.
 */
using System.Linq;
using Fusion;
using UnityEngine;
using _scripts._by_scene._store._employee;
using _scripts._by_scene._store._entry_sign;
using _scripts._by_scene._store._computer;
using _scripts._tools;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleTools.Raycaster;
using QFSW.QC;
using Produktivkeller.SimpleAudioSolution.Access;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._pricing;
using _scripts._by_scene._store._shelf;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._cash_register;
using Steamworks;
using Zenject;

namespace _modules._simple_fusion._scripts._player
{
    public class PlayerInteractionRaycast : NetworkBehaviour
    {
        /// <summary>
        /// Ray length passed to Physics.RaycastAll; colliders farther away are not found.
        /// </summary>
        public const float DISTANCE = 6;

        [SerializeField] private Player player;
        /// <summary>
        /// Layer names merged by LayerMask.GetMask into the raycast mask.
        /// </summary>
        [SerializeField] private string[] layerMask;
        [Inject] private InputService _inputService;
        [Inject] private InteractionBlocker _interactionBlocker;
        [Inject] private RaycasterCamera _raycasterCamera;

        /// <summary>
        /// Tap target currently looked at; a null value means none.
        /// </summary>
        private MultiplayerInteractionTarget _multiplayerInteractionTarget;
        /// <summary>
        /// Target that needs a hold to interact, tracked separately so both kinds can be active at
        /// once.
        /// </summary>
        private MultiplayerInteractionTarget _multiplayerInteractionTargetToHold;
        /// <summary>
        /// Set only while the current tap target's activity is a PriceArticleActivity.
        /// </summary>
        private PriceArticleActivity _priceArticleActivity;
        /// <summary>
        /// Time.time of the last interact press, used for the 0.3 s tap window.
        /// </summary>
        private float _timeOfInteractButtonDown;

        private void Update()
        {
            // Tracking runs first so that input in the same frame acts on this frame's target.
            TrackInteractionTarget();
            CheckIfInteractionIsRequested();
        }

        private void TrackInteractionTarget()
        {
            // Remote copies of the player do no raycasting or look notifications.
            if (!HasInputAuthority) return;

            // If the player is occupied by an interaction target, stop looking for interactions
            if (player.MultiplayerInteractionTarget != null)
            {
                // The fields are kept; only the look state on the targets is cleared.
                if (_multiplayerInteractionTarget)
                {
                    _multiplayerInteractionTarget.NotLookingAtThisAnymore();
                }

                if (_multiplayerInteractionTargetToHold)
                {
                    _multiplayerInteractionTargetToHold.NotLookingAtThisAnymore();
                }

                return;
            }

            RaycastHit[] raycastHits = ShootFromCameraForward();
            bool somethingHasBeenHit = raycastHits.Length != 0;

            // Blocked controls are treated as a miss, so the else branch releases both targets and
            // the price state.
            if (_interactionBlocker.AreFirstPersonControlsBlocked())
            {
                somethingHasBeenHit = false;
            }

            if (somethingHasBeenHit)
            {
                var (multiplayerInteractionTarget, multiplayerInteractionTargetToHold) = DetermineMultiplayerInteractionTargets(raycastHits);

                bool isStillLookingAtOld = false;
                // The same target as last frame gets a keep-looking call instead of a start call.
                // The price-label variant is used while the label can be removed.
                if (_multiplayerInteractionTarget && multiplayerInteractionTarget == _multiplayerInteractionTarget && !multiplayerInteractionTarget.OccupiedBySelf())
                {
                    if (PriceLabelCanBeRemoved())
                    {
                        _multiplayerInteractionTarget.KeepLookingAtPriceLabel();
                    }
                    else
                    {
                        _multiplayerInteractionTarget.KeepLookingAtThis();
                    }

                    isStillLookingAtOld = true;
                }

                bool isStillLookingAtOldWithHold = false;
                if (_multiplayerInteractionTargetToHold && multiplayerInteractionTargetToHold == _multiplayerInteractionTargetToHold && !multiplayerInteractionTargetToHold.OccupiedBySelf())
                {
                    _multiplayerInteractionTargetToHold.KeepLookingAtThis();
                    isStillLookingAtOldWithHold = true;
                }

                // Price state is reset while the old target is still stored, so
                // ResetPriceArticleActivity can tell that target to stop its price-label look.
                if (!isStillLookingAtOld && _multiplayerInteractionTarget)
                {
                    ResetPriceArticleActivity();
                    _multiplayerInteractionTarget.NotLookingAtThisAnymore();
                    _multiplayerInteractionTarget = null;
                }

                if (!isStillLookingAtOldWithHold && _multiplayerInteractionTargetToHold)
                {
                    _multiplayerInteractionTargetToHold.NotLookingAtThisAnymore();
                    _multiplayerInteractionTargetToHold = null;
                }

                // Taken for the new target only once the old one is released, so the reset above
                // does not clear it.
                UpdatePriceArticleActivity(multiplayerInteractionTarget);

                // A new target is adopted only when it is not occupied by this player.
                // PriceLabelCanBeRemoved already sees the price activity for this target, because
                // it was set just above.
                if (!isStillLookingAtOld && multiplayerInteractionTarget && !multiplayerInteractionTarget.OccupiedBySelf())
                {
                    _multiplayerInteractionTarget = multiplayerInteractionTarget;

                    if (PriceLabelCanBeRemoved())
                    {
                        _multiplayerInteractionTarget.StartLookingAtPriceLabel();
                    }
                    else
                    {
                        _multiplayerInteractionTarget.StartLookingAtThis();
                    }
                }

                if (!isStillLookingAtOldWithHold && multiplayerInteractionTargetToHold && !multiplayerInteractionTargetToHold.OccupiedBySelf())
                {
                    _multiplayerInteractionTargetToHold = multiplayerInteractionTargetToHold;
                    _multiplayerInteractionTargetToHold.StartLookingAtThis();
                }
            }
            else
            {
                // The price reset runs before the target is cleared, for the same reason as in the
                // hit branch.
                ResetPriceArticleActivity();

                if (_multiplayerInteractionTarget)
                {
                    _multiplayerInteractionTarget.NotLookingAtThisAnymore();
                    _multiplayerInteractionTarget = null;
                }

                if (_multiplayerInteractionTargetToHold)
                {
                    _multiplayerInteractionTargetToHold.NotLookingAtThisAnymore();
                    _multiplayerInteractionTargetToHold = null;
                }
            }
        }

        /// <summary>
        /// Hits arrive nearest first, so the first tap-type and first hold-type targets are kept.
        /// For example, hits [holdA, tapB, holdC] give (tapB, holdA). Colliders without the
        /// component are skipped.
        /// </summary>
        private (MultiplayerInteractionTarget, MultiplayerInteractionTarget) DetermineMultiplayerInteractionTargets(RaycastHit[] raycastHits)
        {
            MultiplayerInteractionTarget interactionTarget = null;
            MultiplayerInteractionTarget toHold = null;

            foreach (RaycastHit raycastHit in raycastHits)
            {
                MultiplayerInteractionTarget multiplayerInteractionTarget = raycastHit.collider.GetComponent<MultiplayerInteractionTarget>();
                if (multiplayerInteractionTarget)
                {
                    if (!interactionTarget && !multiplayerInteractionTarget.MustHoldToInteract())
                    {
                        interactionTarget = multiplayerInteractionTarget;
                    }
                    else if (!toHold && multiplayerInteractionTarget.MustHoldToInteract())
                    {
                        toHold = multiplayerInteractionTarget;
                    }
                }
            }

            return (interactionTarget, toHold);
        }

        private void CheckIfInteractionIsRequested()
        {
            if (!HasInputAuthority) return;

            if (_multiplayerInteractionTarget == null)
            {
                return;
            }

            if (_interactionBlocker.AreFirstPersonControlsBlocked())
            {
                return;
            }

            // Removing a label consumes the frame, so the same frame never also counts as a tap on
            // the interact button.
            if (PriceLabelCanBeRemoved() && _inputService.GetButtonDown(RewiredConsts.Action.LookAtComputer))
            {
                ShelfCompartmentInStore shelfCompartmentInStore = _priceArticleActivity.GetComponentInParent<ShelfCompartmentInStore>();
                if (!shelfCompartmentInStore) return;

                SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Price Label/Remove", shelfCompartmentInStore.transform.position, true);
                player.GetComponent<PlayerShelfRPC>().RPC_RemovePriceLabel(shelfCompartmentInStore);
                return;
            }

            // ButtonUp is checked before ButtonDown, so a press is only compared at a later
            // release. For example, a press at 10.0 followed by a release at 10.25 sends a
            // request, while a release at 10.4 does nothing.
            if (_inputService.GetButtonUp(RewiredConsts.Action.InteractWithComputerPrimary) && Time.time < _timeOfInteractButtonDown + 0.3f && _multiplayerInteractionTarget)
            {
                // Targets without a RegisterActivity are always requested; a register must also
                // allow the interaction.
                if (!_multiplayerInteractionTarget.TryGetComponent(out RegisterActivity registerActivity) || registerActivity.AllowInteraction())
                {
                    _multiplayerInteractionTarget.RequestInteraction();
                }
            }

            if (_inputService.GetButtonDown(RewiredConsts.Action.InteractWithComputerPrimary) && _multiplayerInteractionTarget)
            {
                _timeOfInteractButtonDown = Time.time;
            }
        }

        private void UpdatePriceArticleActivity(MultiplayerInteractionTarget multiplayerInteractionTarget)
        {
            if (multiplayerInteractionTarget)
            {
                // The target's IMultiplayerActivity must itself be a PriceArticleActivity; any
                // other activity falls through to the reset.
                if (multiplayerInteractionTarget.GetComponent<IMultiplayerActivity>() is PriceArticleActivity priceArticleActivity)
                {
                    _priceArticleActivity = priceArticleActivity;
                    return;
                }
            }

            ResetPriceArticleActivity();
        }
        
        private void ResetPriceArticleActivity()
        {
            // The price-label look is cleared only if a price activity was held and a tap target
            // is still stored.
            if (_priceArticleActivity && _multiplayerInteractionTarget) _multiplayerInteractionTarget.NotLookingAtPriceLabelAnymore();
            _priceArticleActivity = null;
        }

        /// <summary>
        /// True only when the activity sits under a shelf compartment that has a valid article id
        /// but no articles left in its list.
        /// </summary>
        private bool PriceLabelCanBeRemoved()
        {
            if (!_priceArticleActivity) return false;
            
            ShelfCompartmentInStore shelfCompartmentInStore = _priceArticleActivity.GetComponentInParent<ShelfCompartmentInStore>();
            
            if (!shelfCompartmentInStore) return false;
            if (!shelfCompartmentInStore.ArticleByteId.IsValidArticleId()) return false;
            if (shelfCompartmentInStore.ArticleInStoreList.Count != 0) return false;

            return true;
        }

        public RaycastHit[] ShootFromCameraForward()
        {
            // Casts through the viewport centre (0.5, 0.5) and sorts by distance, because
            // RaycastAll gives no order. TakeWhile stops at the first hit outside the "Multiplayer
            // Interaction Target" layer, so anything behind another masked collider is ignored.
            // For example, hits at 1 m (target), 2 m (wall), 3 m (target) return only the 1 m hit.
            return Physics.RaycastAll(
                _raycasterCamera.Camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)),
                DISTANCE,
                LayerMask.GetMask(layerMask)
            ).OrderBy(r => r.distance).TakeWhile(r => r.collider.gameObject.layer == LayerMask.NameToLayer("Multiplayer Interaction Target")).ToArray();
        }
    }
}
