/*
 * Base for a networked box whose physics body and visual (the box transform) are kept apart. While
 * carried, the visual is parented to the player and eased into a hold pose, the colliders are off,
 * the body is kinematic, and on the state authority the body is moved 1000 units up. On release,
 * colliders and physics return and a coroutine glides the visual back to the interpolation target
 * before reparenting it there. Subclasses must call InitializeWithVisuals before the carry or
 * despawn code uses box.
 */
using System.Collections;
using System.Collections.Generic;
using Fusion;
using Fusion.Addons.Physics;
using ModestTree;
using Produktivkeller.SimpleCodePatterns.Extensions;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleLogging;
using JaldaLor.ShopSimulatorModding.Box;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._delivery._common_box
{
	public abstract class CommonBoxInStore : _scripts._by_scene._store._common.NetworkBehaviourInStore
	{
		[SerializeField] private Transform interpolationTarget;
		protected IBox box;
		private _modules._simple_fusion._scripts._player.Player _player;
		private List<BoxCollider> _boxColliders;
		/// <summary>
		/// On the state authority the body is kinematic from Spawned until the first OnUpdate,
		/// which turns physics on once.
		/// </summary>
		private bool _rigidbodyWasActivated;

		public override void Spawned()
		{
			if (!HasStateAuthority)
				return;
			
			GetComponent<Rigidbody>().isKinematic = true;
		}
		
		protected override void OnUpdate()
		{
			if (!HasStateAuthority)
				return;
			
			if (_rigidbodyWasActivated)
				return;
			
			_rigidbodyWasActivated = true;
			GetComponent<Rigidbody>().isKinematic = false;
		}

		/// <summary>
		/// Must run before the carry methods and OnDrawGizmos, which dereference box and
		/// _boxColliders.
		/// </summary>
		protected void InitializeWithVisuals(List<BoxCollider> boxColliders, IBox b)
		{
			_boxColliders = boxColliders;
			box = b;
		}

		protected Transform GetInterpolationTarget()
		{
			return interpolationTarget;
		}

		public void DecoupleVisualAndHardFollowPlayer(_modules._simple_fusion._scripts._player.Player player)
		{
			_player = player;
			// With colliders off and the body kinematic, physics no longer moves the box while it
			// is carried.
			GetComponentsInChildren<Collider>().ForEach(c => c.enabled = false);
			GetComponent<Rigidbody>().isKinematic = true;
			box.transform.SetParent(_player.transform);
			// Cancels a running MoveTowardsRealBox or an earlier lerp, which would otherwise fight
			// the new lerps.
			StopAllCoroutines();
			// Over 0.3 seconds this eases the local position to (0, GetBoxYInFrontOfPlayer(),
			// 0.2), which is 1.12 high by default, and the rotation to identity.
			StartCoroutine(Coroutines.AsynchronousLerpValue(SetLocalPosition, box.transform.localPosition, new Vector3(0, GetBoxYInFrontOfPlayer(), 0.2f), 0.3f, MappingFunctionType.EaseInOutSine));
			StartCoroutine(Coroutines.AsynchronousLerpValue(SetLocalRotation, box.transform.localRotation, Quaternion.identity, 0.3f, MappingFunctionType.EaseInOutSine));
			
			if (HasStateAuthority)
				GetComponent<NetworkRigidbody3D>().Teleport(Vector3.up * 1000f, Quaternion.identity);
		}

		protected virtual float GetBoxYInFrontOfPlayer()
		{
			return 1.12f;
		}

		public void RecoupleVisualAndStopFollowingPlayer(_modules._simple_fusion._scripts._player.Player player)
		{
			// Only the player who picked the box up can release it; any other call is ignored.
			if (_player != player)
				return;
			
			SLog.Debug("Re-enabling collider.");
			StopAllCoroutines();
			GetComponentsInChildren<Collider>().ForEach(c => c.enabled = true);
			GetComponent<Rigidbody>().isKinematic = false;
			_player = null;
			StartCoroutine(MoveTowardsRealBox());
		}
		
		private IEnumerator MoveTowardsRealBox()
		{
			// Waits 0.05 s on the state authority and 0.1 s elsewhere before the glide starts.
			yield return new WaitForSeconds(HasStateAuthority ? 0.05f : 0.1f);
			float speed = 1f;
			while (Vector3.Distance(box.transform.position, interpolationTarget.transform.position) > 0.01f)
			{
				box.transform.position = Vector3.MoveTowards(box.transform.position, interpolationTarget.transform.position, Time.deltaTime * speed);
				box.transform.rotation = Quaternion.Lerp(box.transform.rotation, interpolationTarget.transform.rotation, Time.deltaTime * speed);
				// Speed grows every frame: at 60 fps the factor is about 1.35, so after ten frames
				// the speed is about 20 and the gap quickly closes.
				speed *= 1.3f + Time.deltaTime * 3f;
				yield return null;
			}
			// Once within 0.01 of the target, the visual snaps exactly onto it.
			box.transform.SetParent(interpolationTarget);
			SetLocalPosition(Vector3.zero);
			SetLocalRotation(Quaternion.identity);
		}

		private void SetLocalPosition(Vector3 obj)
		{
			box.transform.localPosition = obj;
		}

		private void SetLocalRotation(Quaternion quaternion)
		{
			box.transform.localRotation = quaternion;
		}

		public IBox GetBox()
		{
			return box;
		}
		
		public override void Despawned(NetworkRunner runner, bool hasState)
		{
			// A box that was never initialized has nothing to destroy, and OnDespawned is not
			// called.
			if (box == null)
				return;
			Destroy(box.transform.gameObject);
			OnDespawned();
		}

		protected virtual void OnDespawned() {}
		
		private void OnDrawGizmos()
		{
			// Draws only the first collider, in the interpolation target's space.
			if (_boxColliders == null || _boxColliders.IsEmpty())
				return;
			Gizmos.matrix = interpolationTarget.localToWorldMatrix;
			Gizmos.color = Color.blue;
			Gizmos.DrawCube(interpolationTarget.transform.localPosition + _boxColliders[0].center, _boxColliders[0].size);
		}
	}
}
