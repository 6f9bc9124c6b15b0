// Stand-in for Photon Fusion (outside library): the runner's scene manager (scenes load through the engine).
namespace Fusion
{
    public interface INetworkSceneManager
    {
    }
}
