/*
 * An asset listing Employee components; the getter returns the stored list itself, not a copy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Employee
{
    public class Employees : ScriptableObject
    {
        [SerializeField] private List<Employee> employees;

        public List<Employee> GetEmployees()
        {
            return employees;
        }
    }
}
