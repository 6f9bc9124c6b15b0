// Stand-in for Photon Fusion (outside library): marks a struct as networked state.
namespace Fusion
{
    public interface INetworkStruct
    {
    }
}
