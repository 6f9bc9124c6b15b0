/*
 * Drives a customer's NavMeshAgent through coroutine moves to the store entry, shelves, cash
 * register spots, random nearby points and the despawn point, each awaited by the caller with
 * yield return. Every move goes through GoTo or GoToPosition, which enable the agent only for the
 * walk, disable it afterwards and record the outcome that WasLastGoToSuccessful reports. Only the
 * state authority keeps its agent enabled and runs the look-at coroutine, which turns the customer
 * toward a set target as it comes close. A separate looping coroutine can hold the customer on a
 * register's first-customer spot until GoToDespawnPoint stops it.
 */
using System.Collections;
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._common;
using Fusion;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

namespace _scripts._by_scene._store._customer
{
    public class CustomerMovement : NetworkBehaviourInStore
    {
        private const float TimeoutForFindingPath = 2f;
        /// <summary>
        /// Path finding has 2 seconds in total for SetDestination and pathPending together; walking
        /// then gets its own 20 seconds.
        /// </summary>
        private const float TimeoutForReachingDestination = 20f;

        private Transform _despawnPoint;
        private NavMeshAgent _navMeshAgent;
        private Transform _lookTarget;
        private float _lookDistance;
        /// <summary>
        /// Kept so a second call or leaving the store can stop the previous hold loop instead of
        /// running two at once.
        /// </summary>
        private Coroutine _stayAtCashRegisterPositionOfFirstCustomerCoroutine;
        private bool _wasLastGoToSuccessful;

        /// <summary>
        /// The distance sets where turning starts: with the default 1, the customer begins facing
        /// the target once within one unit.
        /// </summary>
        public void SetLookTarget(Transform targetTransform, float distance = 1f)
        {
            _lookTarget = targetTransform;
            _lookDistance = distance;
        }
        
        public IEnumerator GoToStoreEntry()
        {
            if (!StoreEntry.Instance)
            {
                yield break;
            }
            
            yield return GoTo(StoreEntry.Instance.transform);
        }

        public IEnumerator GoToShelfCompartment(Transform targetTransform)
        {
            yield return GoTo(targetTransform, .1f);
        }

        public IEnumerator GoNearCashRegister(CashRegisterInStore cashRegisterInStore)
        {
            // The wide stopping distance of 5 lets the customer stop somewhere near the register
            // instead of on its exact spot.
            yield return GoTo(cashRegisterInStore.GetTransformForFirstCustomer(), 5);
        }

        public IEnumerator GoToReservedCashRegisterPosition(CashRegisterInStore cashRegisterInStore, CustomerInStore customerInStore)
        {
            // The queue position is read once here, so a later change in the queue needs another
            // call.
            var position = cashRegisterInStore.GetCurrentPositionInQueue(customerInStore);
            yield return GoToPosition(position, .1f);
        }
        
        public IEnumerator GoToCashRegisterPositionForFirstCustomer(CashRegisterInStore cashRegisterInStore)
        {
            yield return GoTo(cashRegisterInStore.GetTransformForFirstCustomer(), .1f);
        }

        public void StayAtCashRegisterPositionOfFirstCustomer(CashRegisterInStore cashRegisterInStore)
        {
            if (_stayAtCashRegisterPositionOfFirstCustomerCoroutine != null)
            {
                StopCoroutine(_stayAtCashRegisterPositionOfFirstCustomerCoroutine);
            }
            
            _stayAtCashRegisterPositionOfFirstCustomerCoroutine = StartCoroutine(StayAtCashRegisterPositionOfFirstCustomerAsync(cashRegisterInStore));
        }

        /// <summary>
        /// Never ends by itself. While the register is missing or unavailable it only polls every
        /// 0.2 seconds; otherwise it walks back to the spot whenever it has been moved away.
        /// </summary>
        private IEnumerator StayAtCashRegisterPositionOfFirstCustomerAsync(CashRegisterInStore cashRegisterInStore)
        {
            while (true)
            {
                if (!cashRegisterInStore || !cashRegisterInStore.IsAvailable())
                {
                    yield return new WaitForSeconds(.2f);
                    continue;
                }
                
                yield return GoTo(cashRegisterInStore.GetTransformForFirstCustomer(), .1f);
                yield return new WaitForSeconds(.2f);
            }
        }
        
        public IEnumerator GoToDespawnPoint()
        {
            if (_stayAtCashRegisterPositionOfFirstCustomerCoroutine != null)
            {
                StopCoroutine(_stayAtCashRegisterPositionOfFirstCustomerCoroutine);
            }

            // Cleared so the look-at coroutine stops turning the customer toward its last target
            // while it leaves.
            _lookTarget = null;
            yield return GoTo(_despawnPoint);
        }

        private IEnumerator LookAtTarget()
        {
            while (true)
            {
                yield return null;

                if (!_lookTarget)
                {
                    continue;
                }

                // Each frame blends from the current facing, so partial weights accumulate over
                // frames rather than snapping.
                var customerOriginalLookRotation = Quaternion.LookRotation(_navMeshAgent.transform.forward);
                
                var lookDirection = _lookTarget.transform.position - _navMeshAgent.transform.position;
                lookDirection.y = 0;
                
                var lookRotation = Quaternion.LookRotation(lookDirection);
                
                // The weight is look distance minus current distance, clamped to 0..1: with look
                // distance 1 and the target 0.4 away it is 0.6; at 1 or farther it is 0, leaving
                // the rotation as it is.
                _navMeshAgent.transform.rotation = Quaternion.Lerp(customerOriginalLookRotation, lookRotation, Mathf.Clamp01((_lookDistance - lookDirection.magnitude)));
            }
        }

        private IEnumerator GoTo(Transform targetTransform, float stoppingDistance = .5f)
        {
            // Already close enough counts as success without touching the agent.
            if (Vector3.Distance(targetTransform.transform.position, transform.position) <= stoppingDistance)
            {
                _wasLastGoToSuccessful = true;
                yield break;
            }
            
            if (!_navMeshAgent.enabled)
            {
                _navMeshAgent.enabled = true;
            }

            yield return null;
            
            float startTime = Time.time;
            
            // SetDestination is retried every frame until it accepts the target; the loop also
            // ends if the target object is destroyed.
            while (targetTransform && !_navMeshAgent.SetDestination(targetTransform.position))
            {
                if (Time.time > startTime + TimeoutForFindingPath)
                {
                    _wasLastGoToSuccessful = false;
                    _navMeshAgent.enabled = false;
                    yield break;
                }

                yield return null;
            }

            while (targetTransform && _navMeshAgent.pathPending)
            {
                // Uses the same start time as the previous loop, so the 2 second limit covers both
                // phases.
                if (Time.time > startTime + TimeoutForFindingPath)
                {
                    _wasLastGoToSuccessful = false;
                    _navMeshAgent.enabled = false;
                    yield break;
                }
                
                yield return null;
            }
            
            yield return null;
            
            // The walking timeout starts only once a path exists, and the loop below polls every
            // 0.1 seconds.
            startTime = Time.time;
            
            while (targetTransform && Vector3.Distance(targetTransform.transform.position, transform.position) > stoppingDistance)
            {
                if (Time.time > startTime + TimeoutForReachingDestination)
                {
                    _wasLastGoToSuccessful = false;
                    _navMeshAgent.enabled = false;
                    break;
                }

                yield return new WaitForSeconds(.1f);
            }
            
            // The implicit Unity bool makes the result true while the target object still exists
            // and false if it was destroyed during the walk.
            _wasLastGoToSuccessful = targetTransform;
            // The agent is turned off between moves, so it does not drive the transform while the
            // customer stands still.
            _navMeshAgent.enabled = false;
        }

        /// <summary>
        /// Same phases as GoTo, but for a fixed point that cannot be destroyed, so none of the
        /// loops check for a missing target.
        /// </summary>
        private IEnumerator GoToPosition(Vector3 targetPosition, float stoppingDistance = .5f)
        {
            if (Vector3.Distance(targetPosition, transform.position) <= stoppingDistance)
            {
                _wasLastGoToSuccessful = true;
                yield break;
            }
            
            if (!_navMeshAgent.enabled)
            {
                _navMeshAgent.enabled = true;
            }

            yield return null;
            
            float startTime = Time.time;
            
            while (!_navMeshAgent.SetDestination(targetPosition))
            {
                if (Time.time > startTime + TimeoutForFindingPath)
                {
                    _wasLastGoToSuccessful = false;
                    _navMeshAgent.enabled = false;
                    yield break;
                }

                yield return null;
            }

            while (_navMeshAgent.pathPending)
            {
                if (Time.time > startTime + TimeoutForFindingPath)
                {
                    _wasLastGoToSuccessful = false;
                    _navMeshAgent.enabled = false;
                    yield break;
                }
                
                yield return null;
            }
            
            yield return null;
            
            startTime = Time.time;
            
            while (Vector3.Distance(targetPosition, transform.position) > stoppingDistance)
            {
                if (Time.time > startTime + TimeoutForReachingDestination)
                {
                    _wasLastGoToSuccessful = false;
                    _navMeshAgent.enabled = false;
                    break;
                }

                yield return new WaitForSeconds(.1f);
            }
            
            _wasLastGoToSuccessful = true;
            _navMeshAgent.enabled = false;
        }

        public bool WasLastGoToSuccessful()
        {
            return _wasLastGoToSuccessful;
        }

        /// <summary>
        /// Runs its body only on the first call, when no agent is cached yet. ApplySpeedModifier
        /// calls it too, so it may run before OnInitializeInStore.
        /// </summary>
        private void InitializeIfNecessary()
        {
            if (_navMeshAgent)
            {
                return;
            }
            
            _navMeshAgent = GetComponent<NavMeshAgent>();

            if (!HasStateAuthority)
            {
                return;
            }

            StartCoroutine(LookAtTarget());
        }

        protected override void OnInitializeInStore()
        {
            InitializeIfNecessary();
            
            // Without state authority the agent is disabled here; a later GoTo would enable it
            // again.
            if (!HasStateAuthority)
            {
                _navMeshAgent.enabled = false;
            }
        }

        public void SetDespawnPoint(Transform despawnPoint)
        {
            _despawnPoint = despawnPoint;
        }

        public void ApplySpeedModifier(float speedModifier)
        {
            InitializeIfNecessary();
            // Multiplies the current speed, so repeated calls compound: two calls with 0.5 leave a
            // quarter of the original speed.
            _navMeshAgent.speed *= speedModifier;
        }

        public IEnumerator GoToRandomNearPositionToCry()
        {
            // The target is a random point up to 2 units away on each horizontal axis, as built by
            // WaitForCashRegisterBehaviour.
            yield return GoToPosition(WaitForCashRegisterBehaviour.GetRandomPositionAroundCustomer(_navMeshAgent.transform.position, 2f));
        }

        public IEnumerator GoToRandomNearPositionToSleep()
        {
            yield return GoToPosition(WaitForCashRegisterBehaviour.GetRandomPositionAroundCustomer(_navMeshAgent.transform.position, 2f));
        }
    }
}
