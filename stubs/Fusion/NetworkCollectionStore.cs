// Stand-in for Photon Fusion (outside library): the storage behind a networked collection. The runner
// puts one into each [Networked] collection auto-property of a NetworkBehaviour, the weaved getter
// (Weaver/) into an INetworkStruct's that has none; its Version lets the
// runner see that the content changed (for [OnChangedRender]).
namespace Fusion
{
    internal sealed class NetworkCollectionStore<TData> where TData : new()
    {
        public readonly TData Data = new TData();
        public readonly int Capacity;
        public int Version;

        public NetworkCollectionStore(int capacity)
        {
            Capacity = capacity;
        }

        /// <summary>Counts a write; a collection without storage loses it, and says so once.</summary>
        public static void Changed(NetworkCollectionStore<TData> store, string collection, ref bool warned)
        {
            if (store != null) store.Version++;
            else if (!warned)
            {
                warned = true;
                UnityEngine.Debug.LogWarning($"{collection}: written without storage (a property returning default?); the write is lost.");
            }
        }
    }
}

namespace Fusion
{
    /// <summary>What a weaved getter of an INetworkStruct's [Networked] collection calls (Weaver/Program.cs).</summary>
    public static class NetworkStructCollections
    {
        /// <summary>Gives the struct's collection new empty storage of that capacity when it has none.</summary>
        public static void EnsureStorage<T>(ref T collection, int capacity) where T : struct
        {
            if (!((INetworkCollection)collection).HasStorage)
                collection = (T)System.Activator.CreateInstance(typeof(T), capacity);
        }
    }
}
