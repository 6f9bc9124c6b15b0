/*
 * Pays the store for customers who linger near a placed advertisement, and keeps a daily streak
 * that raises the payout. After the furniture spawns from its mod data, the settings are read from
 * the child Advertisement component. Every peer hides the streak labels and listens for day
 * changes, while the state-authority peer loads the saved streak. Only that peer scans customers
 * each frame, counts down a timer per customer while they stay in range, and when a timer runs out
 * it pays money, raises and saves the networked streak, and sends popup RPCs to every player. A
 * day change after day 1 resets the streak and the set of convinced customers.
 */
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._player;
using JaldaLor.ShopSimulatorModding.Furniture;
using _scripts._by_scene._store._customer;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._statistics;
using _scripts._by_scene._store._time;
using _scripts._save_system;
using Fusion;
using Produktivkeller.SimpleCoroutines;
using TMPro;
using UnityEngine;
using Time = UnityEngine.Time;
using Zenject;

namespace _scripts._by_scene._store._delivery
{
    public class AdvertisementInStore : FurnitureInStore
    {
        /// <summary>
        /// Ids of customers who have already paid out. They are skipped until OnDayChanged clears
        /// the set, so a customer pays this advertisement at most once in that span.
        /// </summary>
        private readonly HashSet<string> _affectedCustomers = new();
        /// <summary>
        /// Remaining seconds for each in-range customer who is still being convinced. An entry
        /// exists only while that customer stays in range.
        /// </summary>
        private readonly Dictionary<string, float> _customerTimers = new();
        private List<AdvertisementStreak> _advertisementStreakTexts = new();
        [Inject] private PlayerManager _playerManager;
        [Inject] private SignalBus _signalBus;
        [Inject] private Persistence _persistence;
        /// <summary>
        /// Synced over Fusion and written only by the state authority. The change callback keeps
        /// each peer's labels current.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnCurrentStreakChanged))] private int CurrentStreak { get; set; }

        private int _centsPerConvincedCustomer;
        private Transform _furniturePivot;
        private List<Transform> _popupSpawnPoints;
        /// <summary>
        /// Payout factor used by EarnMoney. It starts at 1 and is set to 1 + streak × 0.05 after
        /// each conversion, so a streak of 4 gives 1.2.
        /// </summary>
        private float _streakMultiplier = 1f;
        private float _radius = 1f;
        private bool _onlyHasAnEffectOnCustomersInFront;
        private float _timeInSecondsToConvinceCustomers;

        private void OnCurrentStreakChanged()
        {
            UpdateStreakDisplay();
        }

        protected override void AfterSpawnFurnitureFromMod()
        {
            var advertisement = GetComponentInChildren<Advertisement>(true);
            // Radius, front-only flag and convince time all come from the mod's Advertisement
            // component. That component must exist under this object, or the following calls fail
            // on null.
            _centsPerConvincedCustomer = advertisement.GetCentsPerConvincedCustomer();
            _radius = advertisement.GetRadius();
            _onlyHasAnEffectOnCustomersInFront = advertisement.OnlyHasAnEffectOnCustomersInFront();
            _timeInSecondsToConvinceCustomers = advertisement.GetTimeInSecondsToConvinceCustomers();
            _furniturePivot = GetComponentInChildren<FurniturePivot>(true).transform;
            _popupSpawnPoints = GetComponentsInChildren<AdvertisementPopupSpawnPoint>(true).Select(a => a.transform)
                .ToList();
            _advertisementStreakTexts = GetComponentsInChildren<AdvertisementStreak>(true).ToList();
            // The labels start hidden on every peer. UpdateStreakDisplay shows them again once the
            // streak is above zero.
            DisableAdvertisementStreakTexts();
            // The subscription is made before the authority check, so every peer subscribes;
            // Despawned removes it.
            _signalBus.Subscribe<DayChangedSignal>(OnDayChanged);
            if (!HasStateAuthority)
                return;
            // Only the authority restores the persisted streak by this furniture's uniqueId. Other
            // peers receive it through the networked property.
            CurrentStreak = _persistence.GetAdvertisementStreak(uniqueId);
            UpdateStreakDisplay();
        }

        private void DisableAdvertisementStreakTexts()
        {
            if (_advertisementStreakTexts == null)
                return;

            foreach (var advertisementStreak in _advertisementStreakTexts)
            {
                advertisementStreak.gameObject.SetActive(false);
            }
        }

        protected override void OnUpdate()
        {
            if (!HasStateAuthority)
                return;

            // No scan runs while the furniture is being edited, so timers neither advance nor
            // reset during that time.
            if (IsBeingEdited)
                return;

            CheckCustomersInRange();
        }

        private void CheckCustomersInRange()
        {
            if (!HasStateAuthority)
                return;

            if (_furniturePivot == null)
                return;

            // This set is rebuilt on each scan so RemoveCustomersOutOfRange can drop the timers of
            // anyone who left.
            var customersInRange = new HashSet<string>();

            foreach (var customer in CustomerSpawner.Instance.GetCustomersInStore())
            {
                if (!IsCustomerInRange(customer.transform.position)) continue;

                var customerId = customer.CustomerId.Value;
                customersInRange.Add(customerId);
                ProcessCustomer(customer);
            }

            RemoveCustomersOutOfRange(customersInRange);
        }

        private bool IsCustomerInRange(Vector3 position)
        {
            var pivotPosition = _furniturePivot.position;
            var directionToCustomer = position - pivotPosition;
            // Height is ignored, so the area is a flat circle, or half circle, around the pivot
            // whatever the customer's height.
            directionToCustomer.y = 0;

            // With the front-only flag, an angle of up to 90° from the pivot's forward accepts the
            // whole half plane ahead. The distance test compares squared lengths, so a radius of 2
            // accepts a sqrMagnitude of up to 4.
            var angle = Vector3.Angle(_furniturePivot.forward, directionToCustomer);
            var inDistance = directionToCustomer.sqrMagnitude <= _radius * _radius;

            if (_onlyHasAnEffectOnCustomersInFront)
                return angle <= 90f && inDistance;
            else
                return inDistance;
        }

        private void RemoveCustomersOutOfRange(HashSet<string> customersInRange)
        {
            // Ids are gathered first because removing keys while enumerating the dictionary would
            // throw.
            var customersToRemove = new List<string>();

            foreach (var customerId in _customerTimers.Keys)
                if (!customersInRange.Contains(customerId))
                    customersToRemove.Add(customerId);

            foreach (var customerId in customersToRemove)
                _customerTimers.Remove(customerId);
        }

        private void ProcessCustomer(CustomerInStore customerInStore)
        {
            var customerId = customerInStore.CustomerId.Value;
            // Already convinced customers get no new timer, so they cannot pay again while the set
            // holds them.
            if (!_affectedCustomers.Contains(customerId))
                UpdateCustomerTimer(customerId);
        }

        private void UpdateCustomerTimer(string customerId)
        {
            // The timer starts at the full convince time on the first frame in range and loses one
            // frame's deltaTime per scan. Leaving range deletes it, so progress restarts from
            // full: with 3 seconds, a customer must stay about 3 seconds without a break.
            if (!_customerTimers.ContainsKey(customerId))
                _customerTimers[customerId] = _timeInSecondsToConvinceCustomers;

            _customerTimers[customerId] -= Time.deltaTime;

            if (_customerTimers[customerId] <= 0f)
                AffectCustomer(customerId);
        }

        private void AffectCustomer(string customerId)
        {
            _affectedCustomers.Add(customerId);
            _customerTimers.Remove(customerId);
            EarnMoney();
        }

        /// <summary>
        /// Also exposed in the inspector context menu for testing. On any peer other than the
        /// authority it does nothing.
        /// </summary>
        [ContextMenu("Test: Earn Money")]
        void EarnMoney()
        {
            if (!HasStateAuthority)
                return;

            // Uses the multiplier left by the previous conversion, before UpdateStreak raises it.
            // With 200 cents and a streak of 3 (multiplier 1.15), this customer earns 230 cents
            // and the streak becomes 4.
            var earnedMoney = Mathf.RoundToInt(_centsPerConvincedCustomer * _streakMultiplier);
            // The money is credited 0.3 seconds later through a coroutine, while statistics,
            // streak and popups update at once.
            StartCoroutine(Coroutines.InvokeAction(
                () => { Money.Instance.EarnMoney(earnedMoney); }, 0.3f));
            Statistics.Instance.TrackAdvertisementEarnings(earnedMoney);
            UpdateStreak();
            UpdateStreakDisplay();
            NotifyPlayers(earnedMoney);
        }

        private void UpdateStreak()
        {
            if (!HasStateAuthority)
                return;

            CurrentStreak++;
            // The streak is saved right away so it survives a reload of the same furniture.
            _persistence.SetAdvertisementStreak(uniqueId, CurrentStreak);
            _streakMultiplier = 1f + (CurrentStreak * 0.05f);
        }

        private void UpdateStreakDisplay()
        {
            var streakText = $"{CurrentStreak}";
            foreach (var advertisementStreak in _advertisementStreakTexts)
            {
                // Every label gets the same count and is shown only while the streak is positive.
                // Each label needs a TMP_Text child.
                advertisementStreak.gameObject.SetActive(CurrentStreak > 0);
                advertisementStreak.GetComponentInChildren<TMP_Text>().text = streakText;
            }
        }

        private void NotifyPlayers(int earnedMoney)
        {
            if (_popupSpawnPoints == null)
                return;

            // One RPC goes to each player for each spawn point, so two spawn points and three
            // players send six notifications.
            foreach (var popupSpawnPoint in _popupSpawnPoints)
            {
                foreach (var player in _playerManager.GetAllPlayers())
                {
                    player.GetComponent<PlayerNotificationRPC>()
                        .RPC_ShowNotification_AdImpactCustomer(popupSpawnPoint.position, popupSpawnPoint.forward,
                            earnedMoney);
                }
            }
        }

        private void OnDayChanged()
        {
            if (!HasStateAuthority)
                return;

            // A change into day 1 or earlier leaves the streak alone. Later day changes reset the
            // saved and networked streak, the multiplier and the set of convinced customers.
            if (Day.Instance.DayValue <= 1)
                return;

            _persistence.SetAdvertisementStreak(uniqueId, 0);
            CurrentStreak = 0;
            _streakMultiplier = 1f;
            _affectedCustomers.Clear();
        }

        public override void Despawned(NetworkRunner runner, bool hasState)
        {
            base.Despawned(runner, hasState);
            // The ?. guards a missing injection, and TryUnsubscribe does not throw when no
            // subscription exists.
            _signalBus?.TryUnsubscribe<DayChangedSignal>(OnDayChanged);
        }

        private void OnDrawGizmosSelected()
        {
            // The pivot is set only after the mod furniture spawns, so nothing is drawn before
            // that.
            if (_furniturePivot == null)
                return;

            DrawEffectiveArea();
        }

        private void DrawEffectiveArea()
        {
            Gizmos.color = new Color(0f, 0f, 0.5f, 1f);
            var pivotPosition = _furniturePivot.position;
            var pivotForward = _furniturePivot.forward;

            // 40 steps over 180° gives 4.5° per ray. In front-only mode i runs from 0 to 20,
            // sweeping -90° to 0°; otherwise it runs from 0 to 40, sweeping 0° to 180° from the
            // pivot's forward. A ray is drawn only when its end point passes IsCustomerInRange.
            var steps = 40;
            var stepAngle = 180f / steps;

            for (var i = 0; i <= (_onlyHasAnEffectOnCustomersInFront ? steps / 2 : steps); i++)
            {
                var angle = _onlyHasAnEffectOnCustomersInFront ? -90f + (i * stepAngle) : i * stepAngle;
                var rotationMatrix = Quaternion.Euler(0, angle, 0);
                var directionWithinArea = rotationMatrix * pivotForward;
                var endPoint = pivotPosition + directionWithinArea * _radius;

                if (IsCustomerInRange(endPoint))
                    Gizmos.DrawRay(pivotPosition, directionWithinArea * _radius);
            }
        }
    }
}
