/*
 * Shows a preview instance of one employee prefab under this transform. It replaces the instance
 * when another id is requested and keeps it when the same id is asked for again. Clear destroys
 * the current instance.
 */
using _scripts._by_scene._store._brand;
using _scripts._by_scene._store._common;
using JaldaLor.ShopSimulatorModding.Employee;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._character_selection
{
    public class CharacterSelectionPivot : MonoBehaviourInStore
    {
        [Inject] private DiContainer _diContainer;
        
        private Employee _employee;

        public void Show(string employeeId)
        {
            if (string.IsNullOrWhiteSpace(employeeId))
            {
                Clear();
                return;
            }

            if (!IsInitialized())
            {
                return;
            }

            // Unity's bool test is false for a destroyed instance, so a destroyed preview is
            // rebuilt.
            if (_employee && _employee.GetId() == employeeId)
            {
                return;
            }

            Clear();
            // Created through the DI container so the prefab's injected fields are filled, then
            // snapped to the pivot's local origin.
            _employee = _diContainer.InstantiatePrefabForComponent<Employee>(contentProvider.GetEmployee(employeeId), transform);
            var employeeTransform = _employee.transform;
            employeeTransform.localPosition = Vector3.zero;
            employeeTransform.localRotation = Quaternion.identity;
            
            // reset animation states for preview
            var animators = _employee.GetComponentsInChildren<Animator>();
            foreach (var animator in animators)
            {
                animator.SetBool("IsWalking", false);
                animator.SetBool("IsSitting", false);
                animator.SetBool("IsChangingPriceOfArticle", false);
                animator.SetBool("IsRunning", false);
            }
            
            // set up brand color
            SetUpAccentColorsForContent.SetUp(_employee, true);
            SetUpDecalsForContent.SetUp(_employee, true);
        }

        public void Clear()
        {
            if (!_employee)
            {
                return;
            }

            Destroy(_employee.gameObject);
            // Destroy takes effect later in the frame, so the field is nulled now to let an
            // immediate Show build a new instance.
            _employee = null;
        }
    }
}
