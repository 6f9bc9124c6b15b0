/*
 * Handles the local player's input while carrying an article box: opening a closed box, throwing
 * it into a trash bin, moving articles between the open box and a shelf compartment, and throwing
 * the box. Each frame it first clears its state if first-person controls are blocked. It then
 * casts a 10-unit ray for a trash bin, and a hit ends the frame there. Otherwise, with the box
 * open, a 5-unit ray picks a shelf compartment, moves the green pointer and chooses the on-screen
 * controls. Put and take go out as PlayerBoxRPC calls and share one 0.3 second throttle, and the
 * server saves the box data one second after the carry stops.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._audio;
using _scripts._by_scene._store._delivery._common_box;
using _scripts._by_scene._store._invoices._statistics;
using _scripts._by_scene._store._on_screen_controls;
using _scripts._by_scene._store._quest._pointers;
using _scripts._by_scene._store._shelf;
using _scripts._by_scene._store._trash_bin;
using _scripts._tools;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLogging;
using Produktivkeller.SimpleTools.Raycaster;
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.Box;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._delivery._article_box
{
	public partial class ArticleBoxCarryActivity : CommonBoxCarryActivity
	{
		[Inject] private InputService _inputService;
		[Inject] private Raycaster _raycaster;
		[Inject] private OnScreenControls _onScreenControls;
		[Inject] private InteractionBlocker _interactionBlocker;
		[Inject] private Pointers pointers;
		
		/// <summary>
		/// Compartment picked this frame for a put or take; null means no transfer. OnUpdate sets
		/// it again every frame.
		/// </summary>
		private ShelfCompartmentInStore _shelfCompartmentInStore;
		/// <summary>
		/// Time.time of the last put or take. Both actions share it, so switching between them does
		/// not get around the 0.3 second spacing.
		/// </summary>
		private float _lastCallToPutArticleIntoShelfCompartment;
		/// <summary>
		/// Set when Interact opens the box and cleared when Interact is released. While it is true,
		/// Use and Special on a compartment are ignored.
		/// </summary>
		private bool _currentInteractIsToOpenBox;
		/// <summary>
		/// True means the picked compartment is a take; false with a compartment picked means a
		/// put.
		/// </summary>
		private bool _currentInteractIsToTakeFromShelfCompartment;
		/// <summary>
		/// Remembers the pointed-at target so StartPointing is called only when the aimed
		/// compartment changes, not every frame.
		/// </summary>
		private Transform _lastPointerTarget;
		
		protected override void OnStartForLocalPlayer()
		{
			SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Box/Grab", transform.position);
			
			// The put option is never shown here; OnUpdate adds it once a suitable compartment is
			// aimed at.
			if (GetBox<ArticleBoxInStore>().IsOpen)
				_onScreenControls.ShowForOpenBoxWithoutOptionToPutArticleIntoShelf();
			else
				_onScreenControls.ShowForClosedBox();
		}

		protected override void OnUpdate()
		{
			if (!IsLocalPlayer())
				return;

			// Dropping the selection and pointer while blocked stops a stale compartment from
			// receiving articles when the controls come back.
			if (_interactionBlocker.AreFirstPersonControlsBlocked())
			{
				_currentInteractIsToTakeFromShelfCompartment = false;
				_currentInteractIsToOpenBox = false;
				_shelfCompartmentInStore = null;
				StopPointingAtShelfCompartment();
				return;
			}
			
			ArticleBoxInStore box = GetBox<ArticleBoxInStore>();

			if (!box.IsOpen && _inputService.GetButtonDown(RewiredConsts.Action.Interact))
			{
				SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Box/Open", PlayerManager.GetLocalPlayer().transform.position);
				PlayerManager.GetLocalPlayer().GetComponent<PlayerBoxRPC>().RPC_Open(box);
				_currentInteractIsToOpenBox = true;
				
				_onScreenControls.ShowForOpenBoxWithoutOptionToPutArticleIntoShelf();
			}
			else if (_inputService.GetButtonUp(RewiredConsts.Action.Interact))
				_currentInteractIsToOpenBox = false;

			RaycastHit rayHit = default;
			_raycaster.ShootFromCameraForward(ref rayHit, 10f, LayerMask.GetMask("Default", "Trash Bin"));
			// The trash bin takes priority: every path in this block returns, so shelf handling,
			// the put and take steps and Throw are skipped this frame.
			if (rayHit.collider && rayHit.collider.TryGetComponent(out TrashBinInStore trashBinInStore))
			{
				trashBinInStore.ActivateOutlineForThisFrame();

				if (_inputService.GetButtonDown(RewiredConsts.Action.DisposeArticleBox))
				{
					var articleBox = box.GetBox() as ArticleBox;
					// A box that is not an ArticleBox cannot be disposed here, so nothing is
					// tracked or thrown.
					if (!articleBox)
						return;
					var articleSize = articleBox.GetArticleSize();
					var articleSizeId = articleSize.id;
					int disposalCost = articleBox.GetDisposalCost();
					InvoiceStatistics.Instance.TrackArticleDisposal(articleSizeId, disposalCost);
					
					GetPlayer().GetComponent<PlayerBoxRPC>().RPC_ThrowIntoTrash(box);
					SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Box/Throw", PlayerManager.GetLocalPlayer().transform.position);
					SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Box/Throw Into Trash", trashBinInStore.transform.position + Vector3.up);
					_onScreenControls.Hide();
				}
				else
				{
					StopPointingAtShelfCompartment();
					_onScreenControls.ShowWhileLookingAtTrashBin();
				}

				return;
			}
			
			if(box.IsOpen)
			{
				rayHit = default;
				_raycaster.ShootFromCameraForward(ref rayHit, 5f, LayerMask.GetMask("Default", "Shelf Compartment"));
				bool showPutArticleIntoShelfCompartmentControls = false;
				bool showTakeArticleFromShelfCompartmentControls = false;
				
				if (rayHit.collider && rayHit.collider.TryGetComponent(out ShelfCompartmentInStore shelfCompartmentInStore))
				{
					Transform currentPointerTarget = shelfCompartmentInStore.GetPointerTarget();
					if (_lastPointerTarget != currentPointerTarget)
					{
						pointers.StartPointing(PointerContext.ShelfCompartment, currentPointerTarget, 0.6f, Color.green);
						_lastPointerTarget = currentPointerTarget;
					}
					
					if (shelfCompartmentInStore.ArticleCanBePutIntoShelf(box.ArticleByteId.ToArticleStringId()))
						showPutArticleIntoShelfCompartmentControls = true;
					
					if (CanTakeArticleFromShelfCompartment(shelfCompartmentInStore))
						showTakeArticleFromShelfCompartmentControls = true;
					
					// Use wins when both buttons are held. Special counts only when the
					// compartment offers something to take.
					if (!_currentInteractIsToOpenBox && _inputService.GetButton(RewiredConsts.Action.Use))
					{
						_currentInteractIsToTakeFromShelfCompartment = false;
						_shelfCompartmentInStore = shelfCompartmentInStore;
					}
					else if (showTakeArticleFromShelfCompartmentControls && !_currentInteractIsToOpenBox && _inputService.GetButton(RewiredConsts.Action.Special))
					{
						_currentInteractIsToTakeFromShelfCompartment = true;
						_shelfCompartmentInStore = shelfCompartmentInStore;
					}
					else
					{
						_currentInteractIsToTakeFromShelfCompartment = false;
						_shelfCompartmentInStore = null;
					}
				}
				else
				{
					StopPointingAtShelfCompartment();
					_currentInteractIsToTakeFromShelfCompartment = false;
					_shelfCompartmentInStore = null;
				}

				// The two flags choose between four control sets: both options, take only, put
				// only, or neither.
				if (showTakeArticleFromShelfCompartmentControls)
				{
					if (showPutArticleIntoShelfCompartmentControls)
						_onScreenControls.ShowForOpenBoxWithOptionToPutArticleIntoShelfAndWithOptionToTakeArticleFromShelf();
					else
						_onScreenControls.ShowForOpenBoxWithoutOptionToPutArticleIntoShelfButWithOptionToTakeArticleFromShelf();
				}
				else if (showPutArticleIntoShelfCompartmentControls)
					_onScreenControls.ShowForOpenBoxWithOptionToPutArticleIntoShelf();
				else
					_onScreenControls.ShowForOpenBoxWithoutOptionToPutArticleIntoShelf();
			}
			else
			{
				// A closed box has no selection, so the put and take steps below do nothing.
				_shelfCompartmentInStore = null;
				_onScreenControls.ShowForClosedBox();
			}
			
			ArticleSounds sfxPut = null;
			// If the article is not found or has no ArticleSounds, sfxPut stays null and the
			// default sound plays instead.
			contentProvider.GetArticle(box.ArticleByteId.ToArticleStringId())?.TryGetComponent(out sfxPut);
			
			// Throttle example: after a put at t = 2.0 the next is allowed at t = 2.3, so holding
			// Use moves about three articles per second.
			if (_shelfCompartmentInStore && Time.time >= _lastCallToPutArticleIntoShelfCompartment + 0.3f)
			{
				// A put needs an article left in the box, a compartment that accepts this article
				// id, and put mode rather than take mode.
				if (box.ArticleInStoreList.Count > 0 && _shelfCompartmentInStore.ArticleCanBePutIntoShelf(box.ArticleByteId.ToArticleStringId()) && !_currentInteractIsToTakeFromShelfCompartment)
				{
					_lastCallToPutArticleIntoShelfCompartment = Time.time;

					if (sfxPut)
						SoundAccessForModding.Instance.PlayOneShotForPlacing(sfxPut, PlayerManager.GetLocalPlayer().transform.position);
					else
						SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Article/Place On Shelf", PlayerManager.GetLocalPlayer().transform.position);
					
					PlayerManager.GetLocalPlayer().GetComponent<PlayerBoxRPC>().RPC_PutArticleIntoShelfCompartment(box, _shelfCompartmentInStore);
				}
			} 
			
			// Take uses the same timestamp. It needs no article count, because the Special branch
			// only sets take mode when a take is possible.
			if (_shelfCompartmentInStore && Time.time >= _lastCallToPutArticleIntoShelfCompartment + 0.3f && _currentInteractIsToTakeFromShelfCompartment)
			{
				_lastCallToPutArticleIntoShelfCompartment = Time.time;
				if (sfxPut)
					SoundAccessForModding.Instance.PlayOneShotForPlacing(sfxPut, _shelfCompartmentInStore.transform.position);
				else
					SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Article/Take From Shelf", _shelfCompartmentInStore.transform.position);

				PlayerManager.GetLocalPlayer().GetComponent<PlayerBoxRPC>().RPC_TakeArticleFromShelfCompartment(box, _shelfCompartmentInStore);
			}

			// GetButton is true on every frame the button is held, so the throw RPC can be sent on
			// each of those frames.
			if (_inputService.GetButton(RewiredConsts.Action.Throw))
			{
				SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Box/Throw", PlayerManager.GetLocalPlayer().transform.position);
				PlayerManager.GetLocalPlayer().GetComponent<PlayerBoxRPC>().RPC_ThrowBox(box);
			}
		}

		/// <summary>
		/// Clearing _lastPointerTarget makes the next hit start pointing again, even at the same
		/// compartment.
		/// </summary>
		private void StopPointingAtShelfCompartment()
		{
			pointers.StopPointing(PointerContext.ShelfCompartment);
			_lastPointerTarget = null;
		}

		protected override void OnStopForLocalPlayer()
		{
			StopPointingAtShelfCompartment();
			_onScreenControls.Hide();
		}

		protected override void OnStopForPlayerOnServer()
		{
			GetBox<ArticleBoxInStore>().SaveArticleBoxDataWithDelay(1f);
		}
	}
}
