/*
 * Tracks which players stand inside the office and publishes their number through the networked
 * PlayerCountInOffice so the end-of-day hint can show it. On the state authority, setup hides the
 * scene's Office object and copies that office collider's center and size onto this object's own
 * box collider, which it turns into an enabled trigger. Trigger events resolve a Player and update
 * an authority-only list that holds each player once, and each update writes the list size back to
 * the count.
 */
using System.Collections.Generic;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._end_of_day._end_of_day_hint;
using Fusion;
using JaldaLor.ShopSimulatorModding.Office;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._office
{
    [NetworkBehaviourWeaved(1)]
    public partial class OfficeInStore : NetworkBehaviourInStore
    {
        [Inject] private EndOfDayHint _endOfDayHint;

        /// <summary>
        /// Created only on the state authority; other peers leave it null and read just the
        /// networked count.
        /// </summary>
        private List<Player> _playersInsideOffice;

        protected override void OnInitializeInStore()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            _playersInsideOffice = new List<Player>();

            // The office object is deactivated, but its collider's center and size are still read
            // below to shape this trigger.
            Office office = FindObjectOfType<Office>();
            office.gameObject.SetActive(false);
            BoxCollider proxyOffice = office.GetComponent<BoxCollider>();
            BoxCollider proxyOfficeInStore = GetComponent<BoxCollider>();
            proxyOfficeInStore.enabled = true;
            proxyOfficeInStore.isTrigger = true;

            proxyOfficeInStore.center = proxyOffice.center;
            proxyOfficeInStore.size = proxyOffice.size;
        }

        private void OnPlayerCountInOfficeChanged()
        {
            if (!IsInitialized())
            {
                return;
            }

            _endOfDayHint.UpdatePlayerCountInOffice(PlayerCountInOffice);
        }

        private void OnPlayerEnters(Player player)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            if (!_playersInsideOffice.Contains(player))
            {
                _playersInsideOffice.Add(player);
            }

            // Assigned even when the player was already listed, so the networked value stays equal
            // to the list size.
            PlayerCountInOffice = _playersInsideOffice.Count;
        }

        private void OnPlayerExits(Player player)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            if (_playersInsideOffice.Contains(player))
            {
                _playersInsideOffice.Remove(player);
            }

            PlayerCountInOffice = _playersInsideOffice.Count;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.attachedRigidbody && other.attachedRigidbody.TryGetComponent(out Player player))
            {
                OnPlayerEnters(player);
            }
        }

        /// <summary>
        /// Adds a player who overlaps the trigger but is not yet listed; unlike enter and exit,
        /// Player is looked up on the collider itself, not on its attached rigidbody.
        /// </summary>
        private void OnTriggerStay(Collider other)
        {
            if (!other.TryGetComponent(out Player player))
            {
                return;
            }

            if (!_playersInsideOffice.Contains(player))
            {
                OnPlayerEnters(player);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.attachedRigidbody && other.attachedRigidbody.TryGetComponent(out Player player))
            {
                OnPlayerExits(player);
            }
        }
    }
}
