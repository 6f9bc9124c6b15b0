/*
 * Seats a networked player in a chair and returns them to normal movement when they stand.
 * StartForPlayer disables movement, starts the sit animation and limits collisions to ground. For
 * the local player it also swaps the UI, hides the pointer and copies its camera pose from a
 * StationaryActivity's camera. FixedUpdateNetwork pulls the player toward the seat each tick.
 * After StopForPlayer it walks them backwards instead, until a half-second coroutine restores the
 * normal collision layers.
 */
using _scripts._by_scene._store;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._menu;
using _scripts._by_scene._store._on_screen_controls;
using _scripts._tools;
using Cinemachine;
using Fusion;
using Fusion.Addons.SimpleKCC;
using Produktivkeller.SimpleInput;
using JaldaLor.ShopSimulatorModding.Desk;
using UnityEngine;
using Zenject;

namespace _modules._simple_fusion._scripts._player
{
	public class SitActivity : NetworkBehaviour, IMultiplayerActivity
	{
		[SerializeField] private CinemachineVirtualCamera cinemachineVirtualCamera;
		[SerializeField] private float movementSpeed;

		[SerializeField] private Transform playerPositionTransform;

		[Inject] private InputService _inputService;
		[Inject] private PlayerManager _playerManager;
		[Inject] private FirstPersonPointer _firstPersonPointer;
		[Inject] private OpenMenuByKeyWhenAllowed _openMenuByKeyWhenAllowed;
		[Inject] private InteractionBlocker _interactionBlocker;
		[Inject] private OnScreenControls _onScreenControls;

		private PlayerRef _playerRef;

		private Player _player;

		private bool _moveBackwards;

		public void StartForPlayer(PlayerRef playerRef)
		{
			// A null injected pointer is taken as the sign that this object was never injected, so
			// injection runs here before any injected field is used.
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
				_onScreenControls.ShowForStaffChair();
				_openMenuByKeyWhenAllowed.DoNotOpenMenu();
				_firstPersonPointer.gameObject.SetActive(false);

				CinemachineVirtualCamera referenceCamera = FindObjectOfType<StationaryActivity>()
					.GetComponentInChildren<CinemachineVirtualCamera>();

				cinemachineVirtualCamera.transform.position = referenceCamera.transform.position;
				cinemachineVirtualCamera.transform.rotation = referenceCamera.transform.rotation;

				cinemachineVirtualCamera.enabled = true;
			}
		}

		private void Update()
		{
			if (!_player || !_player.HasInputAuthority) return;

			if (_interactionBlocker.AreFirstPersonControlsBlocked()) return;

			if (_inputService.GetButtonDown(Action.StandUp))
			{
				_player.GetComponent<PlayerSitRPC>()
					.RPC_StopSitting(GetComponent<MultiplayerInteractionTarget>());
			}
		}

		public override void FixedUpdateNetwork()
		{
			if (!_player) return;

			if (_moveBackwards)
			{
				// The player backs away along the horizontal reverse of their facing. Looking
				// along -movement keeps them facing forward while they move backwards.
				Vector3 movement = new(
					-_player.transform.forward.x,
					0,
					-_player.transform.forward.z
				);

				_player.GetComponent<SimpleKCC>().Move(movement);
				_player.GetComponent<SimpleKCC>()
					.SetLookRotation(Quaternion.LookRotation(-movement, Vector3.up));

				return;
			}

			// The move scales with distance: a seat 2 m away with movementSpeed 5 gives a move of
			// 10, which shrinks as the player closes in.
			Vector3 movementToPosition = (playerPositionTransform.position - _player.transform.position) * movementSpeed;

			_player.GetComponent<SimpleKCC>().Move(movementToPosition);
			_player.GetComponent<SimpleKCC>()
				.SetLookRotation(Quaternion.LookRotation(playerPositionTransform.forward, Vector3.up));
		}
	
		public void StopForPlayer(PlayerRef playerRef)
		{
			// Only the player who started the activity can stop it; any other ref is ignored.
			if (_playerRef != playerRef) return;

			if (!_player) return;

			if (_player.HasInputAuthority)
			{
				_onScreenControls.Hide();
				_openMenuByKeyWhenAllowed.AllowOpenMenu();
				cinemachineVirtualCamera.enabled = false;
				_firstPersonPointer.gameObject.SetActive(true);
			}

			_player.GetComponent<PlayerMovement>().enabled = true;
			_player.GetComponent<PlayerAnimation>().StopSitting();

			// This flag switches FixedUpdateNetwork into backing-away mode for the coroutine's
			// half second.
			_moveBackwards = true;
			StartCoroutine(StopForPlayer(_player));
		}

		private System.Collections.IEnumerator StopForPlayer(Player player)
		{
			yield return new WaitForSeconds(.5F);

			// The coroutine stops early if the player is gone. It also stops if this same player
			// sat down again during the delay, because StartForPlayer reset the flag, so their
			// seated collision setup is kept.
			if (!player || (_player == player && !_moveBackwards)) yield break;

			player.GetComponent<SimpleKCC>().SetColliderLayer(LayerMask.NameToLayer("Player"));
			player.GetComponent<SimpleKCC>()
				.SetCollisionLayerMask(LayerMask.GetMask("Default", "Ground", "Player Blocker"));

			if (_player == player) _player = null;
		}
	}
}
