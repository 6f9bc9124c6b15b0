// Stand-in for Photon Fusion (outside library): marks a struct as per-tick player input.
namespace Fusion
{
    public interface INetworkInput : INetworkStruct
    {
    }
}
