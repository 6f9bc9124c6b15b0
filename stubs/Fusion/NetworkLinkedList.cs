// Stand-in for Photon Fusion (outside library): a networked list of fixed capacity. A list without
// storage (a property that returns default) reads as empty and ignores writes.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fusion
{
    public struct NetworkLinkedList<T> : IEnumerable<T>, INetworkCollection
    {
        private static bool _warned;
        private readonly NetworkCollectionStore<List<T>> _store;

        public NetworkLinkedList(int capacity)
        {
            _store = new NetworkCollectionStore<List<T>>(capacity);
        }

        private List<T> Items => _store?.Data ?? new List<T>();

        public int Count => Items.Count;
        public int Capacity => _store?.Capacity ?? 0;
        bool INetworkCollection.HasStorage => _store != null;
        int INetworkCollection.Version => _store?.Version ?? 0;

        public T this[int index]
        {
            get => Items[index];
            set
            {
                Items[index] = value;
                Changed();
            }
        }

        public T Get(int index) => Items[index];
        public void Set(int index, T value) => this[index] = value;
        public bool Contains(T value) => Items.Contains(value);
        public int IndexOf(T value) => Items.IndexOf(value);

        public void Add(T value)
        {
            if (_store != null && Count >= Capacity)
                throw new InvalidOperationException($"NetworkLinkedList is full (capacity {Capacity}).");
            Items.Add(value);
            Changed();
        }

        public bool Remove(T value)
        {
            var removed = Items.Remove(value);
            // Removing a value that is absent, clearing an empty list or writing the same value
            // still bumps the Version here. Fusion detects changes by comparing state, so such
            // calls change nothing there.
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
            NetworkCollectionStore<List<T>>.Changed(_store, GetType().Name, ref _warned);
        }

        public List<T>.Enumerator GetEnumerator() => Items.GetEnumerator();
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
