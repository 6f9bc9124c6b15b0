using Fusion;
using UnityEngine;

namespace _scripts._by_scene._store._furniture
{
    /// <summary>
    /// A piece of furniture placed in the store that a player can move or pack up again.
    /// </summary>
    public interface IFurnitureInStore
    {
        NetworkString<_128> FurnitureId { get; }
        string uniqueId { get; }
        NetworkObject Object { get; }
        GameObject gameObject { get; }
        void StartEditMode();
        void EndEditMode();
    }
}
