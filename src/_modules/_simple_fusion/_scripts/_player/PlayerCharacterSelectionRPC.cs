/*
 * Lets any client ask the state authority to set the employee id on the EmployeeInStore found
 * under this player object. With InvokeLocal set, a call made on the state authority also runs
 * there directly, and a host's own calls count as coming from the server. The id travels as a
 * fixed-size network string and is stored as a plain string.
 */
using System.Linq;
using Fusion;
using UnityEngine;
using _scripts._by_scene._store._employee;
using _scripts._by_scene._store._entry_sign;
using _scripts._by_scene._store._computer;
using _scripts._tools;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleTools.Raycaster;
using QFSW.QC;
using Produktivkeller.SimpleAudioSolution.Access;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._pricing;
using _scripts._by_scene._store._shelf;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._cash_register;
using Steamworks;
using Zenject;

namespace _modules._simple_fusion._scripts._player
{
    public class PlayerCharacterSelectionRPC : NetworkBehaviour
    {
        [Rpc(RpcSources.All, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsServer)]
        public void RPC_SelectEmployee(NetworkString<_128> employeeId)
        {
            // GetComponentInChildren also checks this object itself and returns null when no
            // EmployeeInStore exists.
            EmployeeInStore employeeInStore = GetComponentInChildren<EmployeeInStore>();
            // Returns with no change when the component is missing or destroyed, or when it has no
            // network Object.
            if (!employeeInStore || !employeeInStore.Object) return;
            // NetworkString<_128> holds at most 128 characters, and Value turns it back into a
            // string.
            employeeInStore.EmployeeId = employeeId.Value;
        }
    }
}
