/*
 * Drives the local player's actions while carrying a click-and-collect box. On start it shows the
 * box's overlay. Each frame OnUpdate picks one action in priority order: throw the box, deliver it
 * to a table under the crosshair, or move single articles between the box and a shelf compartment
 * under the crosshair. Each action is sent as an RPC through PlayerBoxRPC, and the on-screen
 * prompts are refreshed to match what is possible. On stop it hides the overlay and the prompts.
 */
using System.Linq;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._delivery._common_box;
using _scripts._by_scene._store._delivery._furniture_box;
using _scripts._by_scene._store._on_screen_controls;
using _scripts._by_scene._store._shelf;
using _scripts._tools;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleTools.Raycaster;
using RewiredConsts;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._click_and_collect
{
    public class ClickAndCollectBoxCarryActivity : CommonBoxCarryActivity
    {
        [Inject] private InputService _inputService;
        [Inject] private Raycaster _raycaster;
        [Inject] private OnScreenControls _onScreenControls;
        [Inject] private InteractionBlocker _interactionBlocker;
        [Inject] private ClickAndCollectOverlay _clickAndCollectOverlay;

        private bool _inBuildingMode;
        
        private FurniturePreview _furniturePreview;

        private ShelfCompartmentInStore _shelfCompartmentInStore;

        /// <summary>
        /// Time.time of the last take or place. Transfers are spaced at least 0.3 seconds apart,
        /// and because this starts at 0, the first transfer is possible once game time reaches 0.3
        /// seconds.
        /// </summary>
        private float _timeOfLastArticleTransfer;
        /// <summary>
        /// True when the held button moves an article out of the box onto the shelf, and false when
        /// it takes an article from the shelf into the box. It only matters while
        /// _shelfCompartmentInStore is set.
        /// </summary>
        private bool _currentInteractIsToRemoveFromClickAndCollectBox;

        protected override void OnStartForLocalPlayer()
        {
            _clickAndCollectOverlay.Show(GetBox<ClickAndCollectBoxInStore>());
            
            SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Box/Grab",  transform.position);
        }

        protected override void OnUpdate()
        {
            // Runs only for the local player and not while first-person controls are blocked, so
            // no prompts are refreshed in those frames.
            if (!IsLocalPlayer()) return;
            
            if (_interactionBlocker.AreFirstPersonControlsBlocked()) return;

            // Throwing is checked first and ends the frame, so it wins over delivering or a shelf
            // transfer in the same frame.
            if (_inputService.GetButtonDown(RewiredConsts.Action.CarryBox_ThrowBox))
            {
                SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Box/Throw",  transform.position);
                
                PlayerManager.GetLocalPlayer().GetComponent<PlayerBoxRPC>()
                    .RPC_ThrowBox(GetBox<ClickAndCollectBoxInStore>());
                
                return;
            }

            _raycaster.ShootFromCameraForward(out var hit, 10f, 
                LayerMask.GetMask("Click and Collect Table"));

            // A table under the crosshair takes over the frame. It is outlined, then either the
            // box is delivered or only the deliver prompt is shown, and the shelf raycast is
            // skipped.
            if (hit.collider && hit.collider.TryGetComponent(out ClickAndCollectTableInStore clickAndCollectTable))
            {
                clickAndCollectTable.ActivateOutlineForThisFrame();

                if (_inputService.GetButtonDown(RewiredConsts.Action.CarryBox_Deliver))
                {
                    GetPlayer().GetComponent<PlayerBoxRPC>()
                        .RPC_Deliver(clickAndCollectTable,GetBox<ClickAndCollectBoxInStore>());
                    
                    SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Box/Throw",  transform.position);
                    
                    _onScreenControls.Hide();
                
                    return;
                }

                _onScreenControls.ShowForClickAndCollectBox(false, false, true);
                
                return;
            }
            
            _raycaster.ShootFromCameraForward(out var hit2, 10f, 
                LayerMask.GetMask("Shelf Compartment"));

            var canPutSomethingOntoShelf = false;
            var canTakeSomethingFromShelf = false;
            
            if (hit2.collider && hit2.collider.TryGetComponent(out ShelfCompartmentInStore shelfCompartmentInStore))
            {
                if (HasArticleThatFitsShelfCompartment(shelfCompartmentInStore))
                {
                    canPutSomethingOntoShelf = true;
                }
                
                if (CanTakeArticleFromShelfCompartment(shelfCompartmentInStore))
                {
                    canTakeSomethingFromShelf = true;
                }

                
                // GetButton rather than GetButtonDown, so holding the button keeps the compartment
                // selected and repeats transfers at the 0.3 second spacing. Taking is checked
                // before placing, so with both buttons held the article goes into the box.
                if (canTakeSomethingFromShelf && _inputService.GetButton(RewiredConsts.Action.ClickAndCollectBox_TakeFromShelf))
                {
                    _currentInteractIsToRemoveFromClickAndCollectBox = false;
                    _shelfCompartmentInStore = shelfCompartmentInStore;
                }
                else if (canPutSomethingOntoShelf && _inputService.GetButton(RewiredConsts.Action.ClickAndCollectBox_PlaceOnShelf))
                {
                    _currentInteractIsToRemoveFromClickAndCollectBox = true;
                    _shelfCompartmentInStore = shelfCompartmentInStore;
                }
                else
                {
                    _currentInteractIsToRemoveFromClickAndCollectBox = false;
                    _shelfCompartmentInStore = null;
                }
            }
            else
            {
                _currentInteractIsToRemoveFromClickAndCollectBox = false;
                _shelfCompartmentInStore = null;
            }

            _onScreenControls.ShowForClickAndCollectBox(canTakeSomethingFromShelf,
                canPutSomethingOntoShelf, false);

            // Example: button held and last transfer at 5.0 s. Frames at 5.1 and 5.2 do nothing,
            // and the frame at 5.3 moves one article and stores 5.3. The two blocks below differ
            // only in direction, which the flag selects.
            if (_shelfCompartmentInStore 
                && Time.time >= _timeOfLastArticleTransfer + 0.3f
                && !_currentInteractIsToRemoveFromClickAndCollectBox)
            {
                _timeOfLastArticleTransfer = Time.time;
                
                SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Article/Take From Shelf",  transform.position);
                
                PlayerManager.GetLocalPlayer().GetComponent<PlayerBoxRPC>()
                    .RPC_PutArticleIntoClickAndCollectBox(GetBox<ClickAndCollectBoxInStore>(), _shelfCompartmentInStore);
            }

            if (_shelfCompartmentInStore 
                && Time.time >= _timeOfLastArticleTransfer + 0.3f
                && _currentInteractIsToRemoveFromClickAndCollectBox)
            {
                _timeOfLastArticleTransfer = Time.time;
                
                SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Article/Place On Shelf",  transform.position);
                
                PlayerManager.GetLocalPlayer().GetComponent<PlayerBoxRPC>()
                    .RPC_RemoveArticleFromClickAndCollectBox(GetBox<ClickAndCollectBoxInStore>(), _shelfCompartmentInStore);
            }
        }

        /// <summary>
        /// Requires a valid, non-empty compartment. If the box already holds one or two of that
        /// article, a third is allowed, and three blocks any more. An article not yet in the box is
        /// allowed only while fewer than six distinct articles are in it. Example: two in box gives
        /// true, three gives false, and none with six other kinds gives false. Taking through this
        /// check alone fills the box to at most 6 × 3 = 18 articles.
        /// </summary>
        private bool CanTakeArticleFromShelfCompartment(ShelfCompartmentInStore shelfCompartmentInStore)
        {
            if (!shelfCompartmentInStore.ArticleByteId.IsValidArticleId()
                || shelfCompartmentInStore.IsEmpty())
            {
                return false;
            }

            var count = GetBox<ClickAndCollectBoxInStore>().ArticlesInBox.Count(a =>
                a.ArticleByteId == shelfCompartmentInStore.ArticleByteId);

            if (count > 0 && count < 3)
            {
                return true;
            }

            if (count >= 3)
            {
                return false;
            }

            return GetBox<ClickAndCollectBoxInStore>().GetUniqueArticlesWithCount().Count < 6;
        }

        /// <summary>
        /// True when the compartment's article id is valid, the box holds an article with that id,
        /// and the compartment accepts it. The first matching article in the box is the one
        /// checked.
        /// </summary>
        private bool HasArticleThatFitsShelfCompartment(ShelfCompartmentInStore shelfCompartmentInStore)
        {
            var articleId = shelfCompartmentInStore.ArticleByteId;
            
            var articleInStore = GetBox<ClickAndCollectBoxInStore>().ArticlesInBox
                .FirstOrDefault(a => a.ArticleByteId == articleId);

            return articleId.IsValidArticleId() && articleInStore && shelfCompartmentInStore
                .ArticleCanBePutIntoShelf(articleInStore.ArticleByteId.ToArticleStringId());
        }
        
        protected override void OnStopForLocalPlayer()
        {
            _clickAndCollectOverlay.Hide();
            _onScreenControls.Hide();
        }
    }
}
