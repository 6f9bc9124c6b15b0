// Stand-in for Photon Fusion (outside library): a networked dictionary of fixed capacity. A dictionary
// without storage (a property that returns default) reads as empty and ignores writes.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fusion
{
    public struct NetworkDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>, INetworkCollection
    {
        private static bool _warned;
        private readonly NetworkCollectionStore<Dictionary<TKey, TValue>> _store;

        public NetworkDictionary(int capacity)
        {
            _store = new NetworkCollectionStore<Dictionary<TKey, TValue>>(capacity);
        }

        private Dictionary<TKey, TValue> Items => _store?.Data ?? new Dictionary<TKey, TValue>();

        public int Count => Items.Count;
        public int Capacity => _store?.Capacity ?? 0;
        bool INetworkCollection.HasStorage => _store != null;
        int INetworkCollection.Version => _store?.Version ?? 0;

        public TValue this[TKey key]
        {
            get => Get(key);
            set => Set(key, value);
        }

        public bool ContainsKey(TKey key) => Items.ContainsKey(key);
        public bool TryGet(TKey key, out TValue value) => Items.TryGetValue(key, out value);
        public TValue Get(TKey key) => Items[key];

        /// <summary>Adds or replaces; a new key beyond the capacity throws.</summary>
        public TValue Set(TKey key, TValue value)
        {
            var items = Items;
            if (_store != null && !items.ContainsKey(key) && items.Count >= Capacity)
                throw new InvalidOperationException($"NetworkDictionary is full (capacity {Capacity}).");
            items[key] = value;
            // The Version is bumped even when the new value equals the old one, so it counts as a
            // change here. Fusion detects changes by comparing state, so an unchanged write
            // changes nothing there.
            Changed();
            return value;
        }

        public bool Add(TKey key, TValue value)
        {
            if (ContainsKey(key)) return false;
            Set(key, value);
            return true;
        }

        public bool Remove(TKey key)
        {
            // Removing a key that is absent, or clearing an empty dictionary, still bumps the
            // Version here. In Fusion's compared state such a call changes nothing.
            var removed = Items.Remove(key);
            Changed();
            return removed;
        }

        public void Clear()
        {
            Items.Clear();
            Changed();
        }

        private void Changed()
        {
            NetworkCollectionStore<Dictionary<TKey, TValue>>.Changed(_store, GetType().Name, ref _warned);
        }

        public Dictionary<TKey, TValue>.Enumerator GetEnumerator() => Items.GetEnumerator();
        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
