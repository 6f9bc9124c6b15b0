/*
 * Connect-type panel that starts a quick-join attempt each time it is shown.
 */
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._connect_screen._connect_type
{
    public class QuickJoinPanel : ConnectTypePanel
    {
        [Inject] private ConnectionAttempt _connectionAttempt;

        protected override void OnShow()
        {
            _connectionAttempt.TryToQuickJoin();
        }
    }
}
