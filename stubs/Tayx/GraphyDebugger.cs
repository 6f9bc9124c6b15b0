// Stand-in for Tayx.Graphy (FPS overlay asset): a plain component; nothing is watched.
namespace Tayx.Graphy
{
    public class GraphyDebugger : UnityEngine.MonoBehaviour
    {
    }
}
