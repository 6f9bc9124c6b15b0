// Stand-in for UnityEngine.Rendering (+ .Universal): nothing is rendered; the splash screen has always finished.
namespace UnityEngine.Rendering
{
    public static class SplashScreen
    {
        public static bool isFinished { get { return true; } }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class DecalProjector : MonoBehaviour
    {
        public Material material { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 pivot { get; set; }
        public float fadeFactor { get; set; } = 1f;
    }
}
