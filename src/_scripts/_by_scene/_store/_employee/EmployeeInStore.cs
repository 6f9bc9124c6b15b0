/*
 * Once the store is initialized and an employee id is set, spawns that employee's model as a child
 * and keeps a speak indicator floating above its head. OnInitializeInStore and OnEmployeeIdChanged
 * both go through the same spawn routine, which runs at most once per component. After spawning,
 * the routine moves the model and the nearest parent canvas to layers chosen by HasInputAuthority
 * and applies accent colours and decals. It then caches the head, which LateUpdate uses each frame
 * to position the canvas.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._brand;
using _scripts._by_scene._store._common;
using JaldaLor.ShopSimulatorModding.Employee;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._employee
{
    public partial class EmployeeInStore : NetworkBehaviourInStore
    {
        [SerializeField] private Canvas speakIndicatorCanvas;

        [Inject] private DiContainer _diContainer;
        
        private Employee _employee;
        private EmployeeHead _employeeHead;

        protected override void OnInitializeInStore()
        {
            OnEmployeeIdChanged();
        }

        private void LateUpdate()
        {
            if (!IsInitialized() || !_employeeHead)
            {
                return;
            }
            
            // The canvas sits above the head by the head's own offset, for example a head at y 1.6
            // with offset 0.3 puts the canvas at y 1.9.
            speakIndicatorCanvas.transform.position = _employeeHead.transform.position + Vector3.up * _employeeHead.GetYOffset();
        }

        private void OnEmployeeIdChanged()
        {
            if (!IsInitialized())
            {
                return;
            }
            
            // An existing employee blocks a second spawn, so a later id change does not replace
            // the model, and a blank or whitespace id spawns nothing.
            if (_employee || string.IsNullOrWhiteSpace(EmployeeId.Value))
            {
                return;
            }

            speakIndicatorCanvas.gameObject.SetActive(true);

            // Instantiating through the DI container fills the prefab's injected fields, and
            // parenting to this transform moves the model with the networked object.
            _employee = _diContainer.InstantiatePrefabForComponent<Employee>(contentProvider.GetEmployee(EmployeeId.Value), transform);
            DoNotShowForSelf.UpdateLayers(_employee.gameObject, HasInputAuthority);
            DoNotShowForSelf.UpdateLayers(transform.parent.GetComponentInChildren<Canvas>().gameObject, HasInputAuthority);
            
            SetUpAccentColorsForContent.SetUp(_employee, false);
            SetUpDecalsForContent.SetUp(_employee, false);
            // LateUpdate skips positioning until this is set, so a prefab without an EmployeeHead
            // never moves the canvas.
            _employeeHead = _employee.GetComponentInChildren<EmployeeHead>();
        }
    }
}
