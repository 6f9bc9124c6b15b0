/*
 * An employee component whose only data is an id string.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Employee
{
    public class Employee : MonoBehaviour
    {
        [SerializeField] private string id;

        public string GetId()
        {
            return id;
        }
    }
}
