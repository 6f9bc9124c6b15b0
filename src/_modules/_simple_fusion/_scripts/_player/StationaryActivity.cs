/*
 * Seats a networked player at a desk computer and releases them again. StartForPlayer disables
 * movement, starts sitting and limits collisions to ground. For the local player it also shows the
 * desk controls, blocks the menu key, hides the pointer, enables the desk camera and unlocks input
 * after one second. While the player is seated, OnUpdate refreshes the controls and handles the
 * exit keys, and FixedUpdateNetwork pulls the player toward the seat. StopForPlayer reverses the
 * UI, locks input and re-enables movement, then a half-second coroutine restores the normal
 * collision layers.
 */
using System.Collections;
using _scripts._by_scene._store;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._menu;
using _scripts._by_scene._store._on_screen_controls;
using _scripts._tools;
using Cinemachine;
using Fusion;
using Fusion.Addons.SimpleKCC;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using JaldaLor.ShopSimulatorModding.Desk;
using UnityEngine;
using Zenject;

namespace _modules._simple_fusion._scripts._player
{
	public class StationaryActivity : NetworkBehaviourInStore, IMultiplayerActivity
	{
		[SerializeField] private Computer computer;

		[SerializeField] private CinemachineVirtualCamera cinemachineVirtualCamera;
		[SerializeField] private float movementSpeed;

		[SerializeField] private Transform playerPositionTransform;

		[Inject] private InputService _inputService;
		[Inject] private PlayerManager _playerManager;
		[Inject] private InteractionBlocker _interactionBlocker;

		/// <summary>
		/// Optional injection lets this component exist where these UI pieces are not bound; they
		/// are used only for the local player.
		/// </summary>
		[InjectOptional] private FirstPersonPointer _firstPersonPointer;
		[InjectOptional] private OpenMenuByKeyWhenAllowed openMenuByKeyWhenAllowed;
		[InjectOptional] private OnScreenControls _onScreenControls;

		private PlayerRef _playerRef;

		private Player _player;

		private bool _moveBackwards;

		public void StartForPlayer(PlayerRef playerRef)
		{
			// A null pointer is taken as the sign of missing injection, so injection runs before
			// any injected field is used.
			if (!_firstPersonPointer) StoreInjector.Instance.Inject(gameObject);

			_moveBackwards = false;

			_playerRef = playerRef;

			_player = _playerManager.Get(playerRef);

			_player.GetComponent<PlayerMovement>().enabled = false;
			_player.GetComponent<PlayerAnimation>().StartSitting();

			_player.GetComponent<SimpleKCC>().SetColliderLayer(LayerMask.NameToLayer("Player - Stationary Activity"));
			_player.GetComponent<SimpleKCC>()
				.SetCollisionLayerMask(LayerMask.GetMask("Ground"));

			if (_player.HasInputAuthority)
			{
				UpdateCloseOptions();
				openMenuByKeyWhenAllowed.DoNotOpenMenu();
				_firstPersonPointer.gameObject.SetActive(false);

				cinemachineVirtualCamera.enabled = true;

				// Input is unlocked one second after sitting, which undoes the locks applied in
				// StopForPlayer.
				StartCoroutine(Coroutines.InvokeAction(() => { _inputService.Unlock(); }, 1f));
			}
		}

		protected override void OnUpdate()
		{
			if (_interactionBlocker.AreFirstPersonControlsBlocked()) return;

			// Skipped while backing out, so the exit keys are not handled again once StopForPlayer
			// has run.
			if (!_player || !_player.HasInputAuthority || _moveBackwards) return;

			UpdateCloseOptions();
		}

		private void UpdateCloseOptions()
		{
			// No open application gets the plain desk controls and the shortcut exit key; any other
			// application shows the close option and uses the normal exit key.
			if (computer.ComputerApplicationId == ComputerApplicationId.None)
			{
				_onScreenControls.ShowForDesk();

				if (_inputService.GetButtonDown(Action.WorkExitForShortcutPC))
				{
					computer.Exit();
				}
			}
			else
			{
				_onScreenControls.ShowForDeskWithApplicationCloseOption();

				if (_inputService.GetButtonDown(Action.WorkExit))
				{
					computer.Exit();
				}
			}
		}

		public override void FixedUpdateNetwork()
		{
			if (!_player) return;

			if (_moveBackwards) return;

			// This is a proportional pull: a 0.4 m gap at movementSpeed 10 gives a move of 4.
			Vector3 movement = (playerPositionTransform.position - _player.transform.position) * movementSpeed;

			_player.GetComponent<SimpleKCC>().Move(movement);
			_player.GetComponent<SimpleKCC>()
				.SetLookRotation(Quaternion.LookRotation(playerPositionTransform.forward, Vector3.up));
		}

		public void StopForPlayer(PlayerRef playerRef)
		{
			if (_playerRef != playerRef) return;

			if (!_player) return;

			if (_player.HasInputAuthority)
			{
				_onScreenControls.Hide();
				openMenuByKeyWhenAllowed.AllowOpenMenu();
				
				// Prevent pressing exit moving the camera
				_inputService.Lock();

				// The desk camera stays on for another 0.1 s, and input is locked both now and at
				// that moment.
				StartCoroutine(Coroutines.InvokeAction(() =>
				{
					// Prevent pressing exit moving the camera
					_inputService.Lock();

					cinemachineVirtualCamera.enabled = false;
				}, .1f));

				_firstPersonPointer.gameObject.SetActive(true);
			}

			_player.GetComponent<PlayerMovement>().enabled = true;
			_player.GetComponent<PlayerAnimation>().StopSitting();

			_moveBackwards = true;
			StartCoroutine(StopForPlayer(_player));
		}

		private IEnumerator StopForPlayer(Player player)
		{
			yield return new WaitForSeconds(.5F);

			if (!player) yield break;

			// The local player's input is locked once more at the end of the exit delay; the next
			// StartForPlayer unlocks it.
			if (player.HasInputAuthority)
			{
				_inputService.Lock();
			}

			player.GetComponent<SimpleKCC>().SetColliderLayer(LayerMask.NameToLayer("Player"));
			player.GetComponent<SimpleKCC>()
				.SetCollisionLayerMask(LayerMask.GetMask("Default", "Ground", "Player Blocker"));

			if (_player == player) _player = null;
		}

		/// <summary>
		/// Changes which sit position the player is pulled toward; the change takes effect on the
		/// next network tick.
		/// </summary>
		public void SetPlayerPositionTransform(DeskSitPosition deskSitPosition)
		{
			playerPositionTransform = deskSitPosition.transform;
		}

		/// <summary>
		/// Compares against the seated player; this returns false for a real player once the exit
		/// coroutine has cleared the reference.
		/// </summary>
		public bool IsBeingDoneByPlayer(Player other)
		{
			return _player == other;
		}
	}
}
