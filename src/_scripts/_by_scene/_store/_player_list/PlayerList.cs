/*
 * Lists every player as a selectable entry in the store's player list and moves the selection with
 * the up and down UI actions while the dialog is fully visible. Join and leave signals trigger a
 * rebuild through a zero-delay coroutine. The rebuild destroys entries for departed players,
 * creates missing ones and registers all of them again. It then reselects the previously selected
 * entry if it is still present, and otherwise the first one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _modules._simple_fusion._scripts._player;
using _modules._simple_fusion._scripts._player._signal;
using _modules._simple_fusion._signals;
using _scripts._by_scene._store._common;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleTools.Transform_Handling;
using Produktivkeller.SimpleUiKit.Core.Select;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._player_list
{
    public class PlayerList : SingleSelectInStore
    {
        private const int UiUpAction = 63;
        private const int UiDownAction = 64;

        [SerializeField] private PlayerListEntry playerListEntryPrefab;
        [SerializeField] private PlayerListDialog playerListDialog;

        [Inject] private SignalBus _signalBus;
        [Inject] private DiContainer _diContainer;
        [Inject] private PlayerManager _playerManager;
        [Inject] private InputService _inputService;

        /// <summary>
        /// Holds one entry per player; entries survive rebuilds, so only joins and leaves create or
        /// destroy objects.
        /// </summary>
        private Dictionary<Player, PlayerListEntry> _playerListEntriesByPlayers;

        protected override void OnInitializeInStore()
        {
            _playerListEntriesByPlayers = new Dictionary<Player, PlayerListEntry>();
            _signalBus.Subscribe<PlayerJoinedSignal>(OnPlayerJoined);
            _signalBus.Subscribe<PlayerLeftSignal>(OnPlayerLeft);
            ChildDeleter.DeleteAllChildren(transform);
            UpdateEntries();
        }

        protected override void OnUpdate()
        {
            // Navigation input is ignored unless the dialog reports itself as completely visible.
            if (!playerListDialog.IsVisible())
            {
                return;
            }

            if (_inputService.GetButtonDown(UiDownAction))
            {
                SelectNext();
            }

            if (_inputService.GetButtonDown(UiUpAction))
            {
                SelectPrevious();
            }
        }

        /// <summary>
        /// Each entry calls this every frame to decide whether to show its kick button and take
        /// volume input; a null entry is never selected.
        /// </summary>
        public bool IsSelected(PlayerListEntry playerListEntry)
        {
            if (!playerListEntry)
            {
                return false;
            }

            return GetCurrent() == playerListEntry;
        }

        private void OnPlayerJoined()
        {
            StartCoroutine(Coroutines.InvokeAction(UpdateEntries, 0.0f));
        }

        private void OnPlayerLeft()
        {
            StartCoroutine(Coroutines.InvokeAction(UpdateEntries, 0.0f));
        }

        private void UpdateEntries()
        {
            PlayerListEntry selectedPlayerListEntry = null;
            // The current entry is remembered only when the active index points into the
            // registered list, because registration is cleared just below.
            int activeIndex = GetActiveIndex();
            if (activeIndex >= 0 && activeIndex < GetCount())
            {
                selectedPlayerListEntry = GetCurrent() as PlayerListEntry;
            }

            ClearSelectables();

            List<Player> players = _playerManager.GetAllPlayers();
            // The keys are copied with ToList before the loop removes entries from the same
            // dictionary.
            foreach (Player player in _playerListEntriesByPlayers.Keys.Where(playerInList => !players.Contains(playerInList)).ToList())
            {
                Destroy(_playerListEntriesByPlayers[player].gameObject);
                _playerListEntriesByPlayers.Remove(player);
            }

            foreach (Player player in players)
            {
                if (_playerListEntriesByPlayers.ContainsKey(player))
                {
                    continue;
                }

                PlayerListEntry playerListEntry =
                    _diContainer.InstantiatePrefabForComponent<PlayerListEntry>(playerListEntryPrefab, transform);
                playerListEntry.Apply(player, this);
                _playerListEntriesByPlayers.Add(player, playerListEntry);
            }

            // Registration follows child order, which matches the child order used below to
            // restore the selection.
            foreach (PlayerListEntry viewModel in _playerListEntriesByPlayers.Values.OrderBy(entry => entry.transform.GetSiblingIndex()))
            {
                RegisterSelectable(viewModel);
            }

            // Deferred to a zero-delay coroutine, which looks up the index among the entry
            // components under this transform at that time. If the previously selected entry is
            // not among them, or nothing was selected, the first entry is selected.
            StartCoroutine(Coroutines.InvokeAction(() =>
            {
                List<PlayerListEntry> playerListEntries = GetComponentsInChildren<PlayerListEntry>().ToList();
                if (playerListEntries.Contains(selectedPlayerListEntry))
                {
                    SelectImmediate(playerListEntries.IndexOf(selectedPlayerListEntry));
                }
                else
                {
                    SelectImmediate(0);
                }
            }, 0.0f));
        }
    }
}
