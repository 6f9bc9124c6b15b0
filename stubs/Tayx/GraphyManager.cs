// Stand-in for Tayx.Graphy (FPS overlay asset): a plain component; no overlay is shown.
namespace Tayx.Graphy
{
    public class GraphyManager : UnityEngine.MonoBehaviour
    {
    }
}
