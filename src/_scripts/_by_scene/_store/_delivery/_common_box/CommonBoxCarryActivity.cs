/*
 * Base for the networked activity of a player carrying a box. StartForPlayer records the player,
 * runs the local hook only on that player's machine, makes the box visual follow the player, and
 * runs a server hook where this peer has state authority; StopForPlayer undoes each step. The
 * state authority reads the networked Throw flag in FixedUpdateNetwork, moves the physics body to
 * the visual's pose, launches it and ends the carry.
 */
using Fusion;
using Fusion.Addons.Physics;
using JaldaLor.ShopSimulatorModding.Article;
using _scripts._by_scene._store._common;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._delivery._common_box
{
	public abstract class CommonBoxCarryActivity : NetworkBehaviourInStore, IMultiplayerActivity
	{
		[SerializeField] private CommonBoxInStore commonBoxInStore;

		[Networked] public NetworkBool Throw { get; set; }

		[Inject] protected _modules._simple_fusion._scripts._player.PlayerManager PlayerManager;
		private _modules._simple_fusion._scripts._player.Player _player;
		protected abstract void OnStartForLocalPlayer();
		protected abstract void OnStopForLocalPlayer();

		public override void FixedUpdateNetwork()
		{
			// Only the state authority applies a throw; other peers just see the networked result.
			if (!Throw || !HasStateAuthority)
				return;
			
			// While carried, the body is parked 1000 units up by
			// DecoupleVisualAndHardFollowPlayer, so it is first moved to where the visual is.
			GetComponentInParent<NetworkRigidbody3D>().Teleport(commonBoxInStore.GetBox().transform.position, commonBoxInStore.GetBox().transform.rotation);

			Rigidbody r = commonBoxInStore.GetComponent<Rigidbody>();
			r.isKinematic = false;
			// Example: facing +z, the velocity is (0, 2, 3), about 3.6 units per second, forward
			// and upward.
			r.velocity = commonBoxInStore.GetBox().transform.forward * 3f + Vector3.up * 2f;
			
			// Cleared so the throw runs only once.
			Throw = false;
			if (_player && _player.Object)
				StopForPlayer(_player.Object.InputAuthority);
		}

		public override void Despawned(NetworkRunner runner, bool hasState)
		{
			if (!_player || !_player.Object)
				return;
			
			StopForPlayer(_player.Object.InputAuthority);
		}

		public void StartForPlayer(PlayerRef playerRef)
		{
			_player = PlayerManager.Get(playerRef);
			if (_player == PlayerManager.GetLocalPlayer())
				OnStartForLocalPlayer();

			commonBoxInStore.DecoupleVisualAndHardFollowPlayer(_player);

			if (HasStateAuthority)
				OnStartForPlayerOnServer();
		}
		
		protected virtual void OnStartForPlayerOnServer() {}
		
		public void StopForPlayer(PlayerRef playerRef)
		{
			if (_player == PlayerManager.GetLocalPlayer())
				OnStopForLocalPlayer();

			// A repeated Stop returns here, because _player is cleared below.
			if (!_player)
				return;
			
			commonBoxInStore.RecoupleVisualAndStopFollowingPlayer(_player);
			_player = null;

			if (HasStateAuthority)
				OnStopForPlayerOnServer();
		}
		
		protected virtual void OnStopForPlayerOnServer() {}
		
		protected _modules._simple_fusion._scripts._player.Player GetPlayer()
		{
			return _player;
		}

		public bool IsLocalPlayer()
		{
			if (!_player || !IsInitialized())
				return false;
			
			return _player == PlayerManager.GetLocalPlayer();
		}
		
		protected T GetBox<T>() where T : CommonBoxInStore
		{
			return commonBoxInStore as T;
		}
	}
}
