// Stand-in for Photon Fusion (outside library): marker interfaces of networked structs, input and hooks.
namespace Fusion
{
    public interface INetworkStruct
    {
    }

    public interface INetworkInput : INetworkStruct
    {
    }

    /// <summary>Called by the runner every frame before Update, on its own simulation behaviours.</summary>
    public interface IBeforeUpdate
    {
        void BeforeUpdate();
    }

    public interface INetworkSceneManager
    {
    }
}
