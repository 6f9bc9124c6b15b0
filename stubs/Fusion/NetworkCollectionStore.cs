// Stand-in for Photon Fusion (outside library): the storage behind a networked collection. The runner
// puts one into each [Networked] collection auto-property of a NetworkBehaviour; its Version lets the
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
    }
}
