/*
 * A MonoBehaviour describing one worker: an id, the roles listed for it, the shop level it needs
 * and its daily cost. It holds data only and returns the role list by reference, so callers share
 * the serialized list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Worker
{
    public class Worker : MonoBehaviour
    {
        [SerializeField] private string id;
        [SerializeField] private List<Role> roles;
        [SerializeField] private int requiredShopLevel;
        [SerializeField] private int costPerDay;

        public string GetId()
        {
            return id;
        }

        public List<Role> GetRoles()
        {
            return roles;
        }

        public int GetRequiredShopLevel()
        {
            return requiredShopLevel;
        }

        public int GetCostPerDay()
        {
            return costPerDay;
        }
    }
}
