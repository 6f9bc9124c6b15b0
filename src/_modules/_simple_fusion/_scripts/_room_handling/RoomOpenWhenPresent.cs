/*
 * Marks the current Fusion session as open while this object exists: Start opens it and OnDestroy
 * closes it. Each step is skipped silently when the core, runner or session info is missing.
 */
using _modules._simple_fusion._scripts._core;
using UnityEngine;
using Zenject;

namespace _modules._simple_fusion._scripts._room_handling
{
    public class RoomOpenWhenPresent : MonoBehaviour
    {
        [Inject] private FusionCore _fusionCore;


        private void Start()
        {
            if (_fusionCore != null && _fusionCore.NetworkRunner != null &&
                _fusionCore.NetworkRunner.SessionInfo != null) _fusionCore.NetworkRunner.SessionInfo.IsOpen = true;
        }


        private void OnDestroy()
        {
            if (_fusionCore != null && _fusionCore.NetworkRunner != null &&
                _fusionCore.NetworkRunner.SessionInfo != null) _fusionCore.NetworkRunner.SessionInfo.IsOpen = false;
        }
    }
}
