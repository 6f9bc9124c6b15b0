using Fusion;

namespace _scripts._by_scene._store._computer._common
{
    /// <summary>
    /// An entry in a computer application's list, spawned on the network and selectable.
    /// </summary>
    public interface IItem
    {
        NetworkObject Object { get; }
        void Select(bool withSound = true);
        void DeselectImmediate();
    }
}
