/*
 * Shows the network session's name and region in the menu when the store initializes. The label is
 * hidden instead when the Fusion core isn't initialized or the runner is in single-player mode. On
 * destroy the label is hidden again if it still exists.
 */
using _modules._simple_fusion._scripts._core;
using _scripts._by_scene._common._menu;
using _scripts._by_scene._store._common;
using Fusion;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._menu
{
    public class ShowRoomNameInMenu : MonoBehaviourInStore
    {
        [Inject] private RoomNameInMenu _roomNameInMenu;
        [Inject] private FusionCore _fusionCore;

        protected override void OnInitializeInStore()
        {
            if (!_fusionCore.IsInitialized ||
                _fusionCore.NetworkRunner.GameMode == GameMode.Single)
            {
                _roomNameInMenu.Hide();
                return;
            }

            _roomNameInMenu.Show(_fusionCore.NetworkRunner.SessionInfo.Name,
                _fusionCore.NetworkRunner.SessionInfo.Region);
        }

        private void OnDestroy()
        {
            if (!_roomNameInMenu) return;

            _roomNameInMenu.Hide();
        }
    }
}
