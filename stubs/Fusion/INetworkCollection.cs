// Stand-in for Photon Fusion (outside library): what the runner reads from a networked collection: whether
// it has storage, and a version that changes with its content (for [OnChangedRender]).
namespace Fusion
{
    internal interface INetworkCollection
    {
        bool HasStorage { get; }
        int Version { get; }
    }
}
