/*
 * Picks a cash register for a customer at random from those that are available and still have a
 * free queue position. If none qualifies, the customer walks to a random nearby spot and checks
 * again every half second: first for 10 seconds, then after a 2-second sleepy emotion for 15 more.
 * DoIt repeats that cycle until a register is found. The result is kept in a field shared by DoIt
 * and the polling coroutine, and is read afterwards through GetAvailableCashRegister.
 */
using System.Collections;
using System.Linq;
using _scripts._by_scene._store._customer._emotions;
using Produktivkeller.SimpleLogging;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

namespace _scripts._by_scene._store._customer
{
    using _cash_register;

    public class WaitForCashRegisterBehaviour
    {
        private readonly CustomerMovement _customerMovement;
        private readonly CustomerEmotion _customerEmotion;
        private CashRegisterInStore _availableCashRegister;

        public WaitForCashRegisterBehaviour(CustomerMovement customerMovement, CustomerEmotion customerEmotion)
        {
            _customerMovement = customerMovement;
            _customerEmotion = customerEmotion;
        }

        public IEnumerator DoIt()
        {
            _availableCashRegister = FindAvailableCashRegister();

            // The loop ends only once a register has been found; each pass runs one full wander,
            // wait and sleepy cycle.
            while (!_availableCashRegister)
            {
                yield return LookForAvailableCashRegister();
            }
        }

        private CashRegisterInStore FindAvailableCashRegister()
        {
            // The bare `r` check drops destroyed register objects before their methods are called.
            var availableCashRegisters = CashRegisterInStore.All.Where(r => r && r.IsAvailable() && r.PositionInQueueIsAvailable()).ToList();
            // The integer Random.Range excludes its upper bound, so with 3 candidates the index is
            // 0, 1 or 2; with no candidates the result is null.
            return availableCashRegisters.Count > 0 ? availableCashRegisters[Random.Range(0, availableCashRegisters.Count)] : null;
        }

        private IEnumerator LookForAvailableCashRegister()
        {
            SLog.Debug("Going to random near position to wait for a cash register.");

            yield return _customerMovement.GoToRandomNearPositionToSleep();

            var startTime = Time.time;
            // This gives roughly twenty checks half a second apart before the customer shows the
            // sleepy emotion.
            while (Time.time < startTime + 10)
            {
                yield return new WaitForSeconds(0.5f);
                _availableCashRegister = FindAvailableCashRegister();

                if (_availableCashRegister) yield break;
            }

            _customerEmotion.ShowEmotionForSeconds(Emotion.Sleepy, 2f);

            yield return new WaitForSeconds(2f);

            startTime = Time.time;
            while (Time.time < startTime + 15)
            {
                yield return new WaitForSeconds(0.5f);
                _availableCashRegister = FindAvailableCashRegister();

                if (_availableCashRegister) yield break;
            }
        }

        /// <summary>
        /// Keeps the random point at the customer's height, then snaps it to the nearest NavMesh
        /// spot within the radius; if no NavMesh is close enough, the customer's own position is
        /// returned.
        /// </summary>
        public static Vector3 GetRandomPositionAroundCustomer(Vector3 position, float radius)
        {
            var randomPosition = position + Random.insideUnitSphere * radius;
            randomPosition.y = position.y;

            return NavMesh.SamplePosition(randomPosition, out var navMeshHit, radius, NavMesh.AllAreas) && navMeshHit.hit ? navMeshHit.position : position;
        }

        /// <summary>
        /// Null until DoIt has found a register.
        /// </summary>
        public CashRegisterInStore GetAvailableCashRegister()
        {
            return _availableCashRegister;
        }
    }
}
