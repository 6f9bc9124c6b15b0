/*
 * On spawn, enables the player's virtual camera only on the peer with input authority, so other
 * players' cameras stay disabled locally.
 */
using Cinemachine;
using Fusion;
using UnityEngine;

namespace _modules._simple_fusion._scripts._player
{
    public class DeactivatePlayerCameraIfNotSelf : NetworkBehaviour
    {
        [SerializeField] private CinemachineVirtualCamera cinemachineVirtualCamera;

        public override void Spawned()
        {
            cinemachineVirtualCamera.enabled = HasInputAuthority;
        }
    }
}
