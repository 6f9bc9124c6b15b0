// Stand-in for Photon Fusion (outside library): the runner's scene manager. Scenes are loaded by the
// project's own code through the engine stand-in, so this does nothing.
using UnityEngine;

namespace Fusion
{
    public class NetworkSceneManagerDefault : MonoBehaviour, INetworkSceneManager
    {
    }
}
