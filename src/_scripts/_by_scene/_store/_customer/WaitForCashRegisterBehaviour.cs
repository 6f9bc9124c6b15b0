/*
 * Keeps a customer busy while it waits for a cash register: while active, a coroutine mostly plays
 * a thinking emotion and now and then walks to a random nearby point to cry or sleep. OnActivate
 * and OnDeactivate start and stop that loop.
 */
using System;
using System.Collections;
using _scripts._by_scene._store._common;
using Produktivkeller.SimpleTools.Extensions;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _scripts._by_scene._store._customer
{
    public class WaitForCashRegisterBehaviour : MonoBehaviourInStore
    {
        [SerializeField] private CustomerMovement customerMovement;
        [SerializeField] private CustomerRequestIndicator customerRequestIndicator;
        [SerializeField] private CustomerEmotion customerEmotion;
        [SerializeField] private CustomerAudio customerAudio;
        
        private bool _isActive;

        /// <summary>
        /// Stops any earlier loop first so repeated activation never runs two at once.
        /// </summary>
        public void OnActivate()
        {
            StopAllCoroutines();
            _isActive = true;
            StartCoroutine(WaitAsCustomer());
        }

        public void OnDeactivate()
        {
            StopAllCoroutines();
            _isActive = false;
        }

        private IEnumerator WaitAsCustomer()
        {
            while (_isActive)
            {
                // Each pass has a 1% chance to cry; the sleep check draws a new value, so sleep
                // happens about 0.99% of the time and thinking otherwise, each for 1.5 to 5
                // seconds.
                if (Random.value <= .01f)
                {
                    yield return customerMovement.GoToRandomNearPositionToCry();
                    yield return customerEmotion.Cry(Random.Range(1.5f, 5f));
                    yield return customerMovement.GoToShelfCompartment(gameObject.transform);
                }
                else if (Random.value <= .01f)
                {
                    yield return customerMovement.GoToRandomNearPositionToSleep();
                    yield return customerEmotion.Sleep(Random.Range(1.5f, 5f));
                    yield return customerMovement.GoToShelfCompartment(gameObject.transform);
                }
                else
                {
                    yield return customerEmotion.Think(Random.Range(1.5f, 5f));
                }
            }
        }
        
        /// <summary>
        /// Offsets only x and z by up to maxRange each, so with 2 the point lies in a 4 by 4
        /// square, up to about 2.83 units away diagonally; height is kept.
        /// </summary>
        public static Vector3 GetRandomPositionAroundCustomer(Vector3 customerPosition, float maxRange)
        {
            Vector3 randomOffset = new Vector3(
                Random.Range(-maxRange, maxRange),
                0f,
                Random.Range(-maxRange, maxRange)
            );
    
            return customerPosition + randomOffset;
        }
    }
}
