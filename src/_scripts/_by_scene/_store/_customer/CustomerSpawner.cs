/*
 * Spawns networked customers on the state authority so that the number in the store stays under
 * CustomerLimit.Calculate. Each time the in-game hour changes, FixedUpdateNetwork restarts a
 * coroutine that shuffles the customer catalog, takes as many as the limit allows and spreads
 * their spawn times evenly across that hour. The coroutine and a debug input both go through
 * SpawnCustomer, which enforces a random 2 to 5 second gap between spawns and adds each new
 * customer to the shared list that every limit check counts. Destroyed or invalid entries are
 * pruned from that list every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._time;
using _scripts._sub_brand;
using Fusion;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLogging;
using Produktivkeller.SimpleTools.Extensions;
using JaldaLor.ShopSimulatorModding.Customer;
using UnityEngine;
using Zenject;
using Time = _scripts._by_scene._store._time.Time;

namespace _scripts._by_scene._store._customer
{
    public class CustomerSpawner : NetworkBehaviourInStore
    {
        [SerializeField] private GameObject customerInStorePrefab;
        [Inject] private InputService _inputService;
        [Inject] private CustomerLimit _customerLimit;
        /// <summary>
        /// Set in Spawned, so it refers to the most recently spawned spawner.
        /// </summary>
        public static CustomerSpawner Instance { get; private set; }

        /// <summary>
        /// Shared by every spawn path, so the debug key and the hourly schedule also delay each
        /// other.
        /// </summary>
        private float _lastSpawnTime;
        private const float MIN_SPAWN_INTERVAL = 2f;
        private const int SpawnCustomerTestActionId = 122;

        private int _lastHour;

        private List<CustomerInStore> _customerInStoreList;

        public override void Spawned()
        {
            Instance = this;
        }

        protected override void OnInitializeInStore()
        {
            _customerInStoreList = new List<CustomerInStore>();
        }

        protected override void OnUpdate()
        {
            if (!HasStateAuthority)
            {
                return;
            }
            
            // Pruning first keeps despawned customers from counting toward the limit below.
            var removedCount = _customerInStoreList.RemoveAll(c => !c || !c.Object.IsValid);
            if (removedCount > 0)
            {
                SLog.Debug($"Removed {removedCount} invalid customers");
            }
            
            if (_customerInStoreList.Count >= _customerLimit.Calculate())
            {
                return;
            }

            // Debug spawn of a random customer, still subject to the limit above and to
            // SpawnCustomer's cooldown.
            if (_inputService.GetButtonDown(SpawnCustomerTestActionId))
            {
                SpawnCustomer();
            }
        }

        public override void FixedUpdateNetwork()
        {
            if (!IsInitialized())
            {
                return;
            }
            
            if (!HasStateAuthority || !Time.Instance)
            {
                return;
            }
        
            var hour = (int)(Time.Instance.MinutesSinceMidnight / 60);
            
            if (hour == _lastHour)
            {
                return;
            }
            
            // Returning before _lastHour is updated means a full store retries the new hour on
            // later ticks and starts the schedule once room appears.
            if (_customerInStoreList.Count >= _customerLimit.Calculate())
            {
                return;
            }
        
            _lastHour = hour;
            // Cancels the previous hour's schedule so only one spawn coroutine runs.
            StopAllCoroutines();
            StartCoroutine(DistributeCustomerSpawnsOverHour(hour));
        }

        private IEnumerator DistributeCustomerSpawnsOverHour(int hour)
        {
            var scheduledSpawns = new List<(Customer, float)>();

            var allCustomers = contentProvider.GetAllCustomers();

            // Only the supermarket sub-brand drops customers already in the store, so elsewhere
            // the same customer can be scheduled while present.
            if (SubBrandProvider.SubBrand == SubBrand.Supermarket)
            {
                allCustomers = allCustomers
                    .Where(c => !IsCustomerAlreadyPresent(c.GetId())) 
                    .ToList(); 
            }
            
            // Fisher-Yates shuffle: Random.Range with int bounds excludes the upper one, so each
            // slot takes a random element from the not yet placed rest.
            for (int i = 0; i < allCustomers.Count; i++)
            {
                var randomIndex = UnityEngine.Random.Range(i, allCustomers.Count);
                (allCustomers[randomIndex], allCustomers[i]) = (allCustomers[i], allCustomers[randomIndex]);
            }

            var customerLimit = _customerLimit.Calculate();
            // Takes up to the limit regardless of how many customers are already inside; the loop
            // below stops once the store reaches the limit.
            var selectedCustomers = allCustomers.Take(customerLimit).ToList(); 

            if (selectedCustomers.Count == 0)
            {
                SLog.Debug("No customers available to spawn this hour.");
                yield break;
            }
            
            var segmentLength = 1f / selectedCustomers.Count; 
            var currentTime = 0f;                           

            // Clamping the running value keeps spawns inside the hour: with 4 customers the
            // segment is 0.25 and the times are 0.01, 0.26, 0.51 and 0.76 of the hour.
            foreach (var customer in selectedCustomers)
            {
                currentTime = Mathf.Clamp(currentTime, 0.01f, 0.99f); 
                scheduledSpawns.Add((customer, currentTime));
                currentTime += segmentLength;
            }

            var hourElapsed = Time.Instance.MinutesSinceMidnight / 60;
            var hourStartMinutes = hourElapsed * 60;

            var spawnedCustomerIDs = new HashSet<string>();

            SLog.Debug($"Scheduled [{scheduledSpawns.Count}] customers to spawn in hour [{hour}] at [" +
                       string.Join(", ", scheduledSpawns.Select(s => $"{s.Item2:F}")) + "].");

            // Runs until the store reaches the limit fixed at the start of this hour or the next
            // hour's StopAllCoroutines ends it.
            while (true)
            {
                if (_customerInStoreList.Count >= customerLimit)
                {
                    SLog.Debug("Reached customer capacity; halting spawns.");
                    yield break;
                }

                var currentMinutes = Time.Instance.MinutesSinceMidnight;
                var timeElapsed = (currentMinutes - hourStartMinutes) / 60f;

                // At most one spawn per tick. A spawn refused by SpawnCustomer's cooldown stays
                // scheduled and is retried on a later tick.
                foreach (var (customer, spawnTime) in scheduledSpawns.ToList())
                {
                    if (timeElapsed >= spawnTime && !spawnedCustomerIDs.Contains(customer.GetId()))
                    {
                        var countBeforeSpawn = _customerInStoreList.Count;
                        SpawnCustomer(customer.GetId());
                        if (_customerInStoreList.Count == countBeforeSpawn)
                        {
                            break;
                        }
                        // Recorded and removed only after a successful spawn, so the same customer
                        // is not spawned twice this hour.
                        spawnedCustomerIDs.Add(customer.GetId());
                        SLog.Debug($"Spawned customer {customer.GetId()} at time {spawnTime}.");
                        scheduledSpawns.Remove((customer, spawnTime));
                        break;
                    }
                }

                yield return new WaitForSeconds(0.05f); 
            }
        }

        private bool IsCustomerAlreadyPresent(string customerId)
        {
            return _customerInStoreList.Any(c => c.Object && c.CustomerId.Value == customerId);
        }

        private void SpawnCustomer(string customerId = "")
        {
            // A new cooldown is drawn on each call, so a refused attempt may pass on the next try
            // with a shorter draw.
            float randomCooldown = UnityEngine.Random.Range(MIN_SPAWN_INTERVAL, 5f);
            
            if (UnityEngine.Time.time - _lastSpawnTime < randomCooldown)
            {
                SLog.Debug($"Customer with ID has not spawned because {randomCooldown} seconds have not passed since the last spawn.");
                return;
            }
            
            _lastSpawnTime = UnityEngine.Time.time;

            // An empty or blank ID means any catalog customer, picked at random.
            if (string.IsNullOrWhiteSpace(customerId))
            {
                var allCustomers = contentProvider.GetAllCustomers();
                var randomCustomer = allCustomers[UnityEngine.Random.Range(0, allCustomers.Count)];
                customerId = randomCustomer.GetId();
            }
            
            // The callback sets the ID, pose and despawn point before the object is spawned, so
            // customers later leave at the spawner's own transform.
            var spawnedObject = Runner.Spawn(customerInStorePrefab, transform.position, 
                onBeforeSpawned: (_, o) =>
                {
                    var customerInStore = o.GetComponent<CustomerInStore>();
                    customerInStore.CustomerId = customerId;
                    customerInStore.Position = transform.position;
                    customerInStore.Rotation = Quaternion.identity;
                    customerInStore.GetComponent<CustomerMovement>().SetDespawnPoint(transform);
                });
            
            SLog.Debug($"Customer with ID has spawned: {customerId}");

            _customerInStoreList.Add(spawnedObject.GetComponent<CustomerInStore>());
        }

        public List<CustomerInStore> GetCustomersInStore()
        {
            // Returns the live list, not a copy, so callers see later additions and removals and
            // can change it.
            return _customerInStoreList;
        }
    }
}
